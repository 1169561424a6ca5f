namespace FlowCanvas.Nodes
{
    using UnityEngine;
    using ParadoxNotion.Design;

    [Name("Get Tower Rush Enemy Id")]
    [Category("Custom/Actions")]
    public class GetTowerRushEnemyIdNode : FlowControlNode
    {
        protected override void RegisterPorts()
        {
            this.AddValueOutput<string>("Enemy Id", GetEnemyId);
        }

        private string GetEnemyId()
        {
            // The boss chance grows by one thirtieth per day. On day 0 it is about 0.033, and on
            // day 29 or later it reaches at least 1, so every roll takes the boss branch.
            float chance = (1 + Context.Me.GameplayManager.Days) / 30f;
            return GetNextEnemyId(chance);
        }

        public string GetNextEnemyId(float chanceForBoss)
        {
            float v = UnityEngine.Random.value;
            string s = v < 0.2f ? "charEnemyArcherSummonTowerRush" : "charEnemySummonTowerRush";
            // One roll picks between the two basic summons (archer below 0.2). Under the boss
            // chance, a second roll can override with rarer ids, where lower thresholds win
            // because they are applied last.
            if (v < chanceForBoss)
            {
                s = UnityEngine.Random.value < chanceForBoss ? "charEnemyWizardSummonTowerRush" : "charEnemyBossSummonTowerRush";
                s = v < chanceForBoss / 2f ? "charEnemyPlayerQueenSummonTowerRush" : s;
                v = UnityEngine.Random.value;
                s = v < chanceForBoss / 2f ? "charEnemyWitchSummonTowerRush" : s;
                s = v < chanceForBoss / 3f ? "charEnemyDragonUnkaSummonTowerRush" : s;
            }
            return s;
        }
    }
}
