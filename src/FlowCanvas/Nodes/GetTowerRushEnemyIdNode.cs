/*
 * Picks a random enemy id for a summon, with rarer, stronger ids becoming likelier as the gameplay
 * day count grows.
 */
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
            // The boss chance rises linearly with days. Day 0 gives 1/30, about 0.033, and day 14
            // gives 0.5. From day 29 the chance reaches 1, so the boss branch is taken on nearly
            // every roll.
            float chance = (1 + Context.Me.GameplayManager.Days) / 30f;
            return GetNextEnemyId(chance);
        }

        public string GetNextEnemyId(float chanceForBoss)
        {
            float roll = UnityEngine.Random.value;
            string enemyId = roll < 0.2f ? "charEnemyArcherSummonTowerRush" : "charEnemySummonTowerRush";
            // The first roll picks the base id (below 0.2 gives the archer) and is reused for the
            // queen test. With chance 0.5 and roll 0.2, a fresh draw picks wizard or boss, then
            // queen wins because 0.2 < 0.25. A new roll below 0.25 then gives the witch, and below
            // about 0.167 the dragon, since later checks override earlier ones.
            if (roll < chanceForBoss)
            {
                enemyId = UnityEngine.Random.value < chanceForBoss ? "charEnemyWizardSummonTowerRush" : "charEnemyBossSummonTowerRush";
                enemyId = roll < chanceForBoss / 2f ? "charEnemyPlayerQueenSummonTowerRush" : enemyId;
                roll = UnityEngine.Random.value;
                enemyId = roll < chanceForBoss / 2f ? "charEnemyWitchSummonTowerRush" : enemyId;
                enemyId = roll < chanceForBoss / 3f ? "charEnemyDragonUnkaSummonTowerRush" : enemyId;
            }
            return enemyId;
        }
    }
}
