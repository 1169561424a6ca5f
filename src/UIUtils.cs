/*
 * Fills a button's cost labels for food, wood and a third resource, then hides each container
 * whose cost is zero or less. The string overload looks up a CostVO by id and logs an error when
 * none is found; a null or empty id does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public static class UIUtils
{
    public static void ShowCosts(GameObject buttonGo, string costId)
    {
        if (!string.IsNullOrEmpty(costId))
        {
            CostVO costVO = BaseVO.GetVO<CostVO>(costId);
            if (costVO != null)
            {
                UIUtils.ShowCosts(buttonGo, costVO.Food, costVO.Wood, costVO.Gold);
            }
            else
            {
                Debug.LogErrorFormat("Couldn't find cost with Id: {0}", costId);
            }
        }
    }

    public static void ShowCosts(GameObject buttonGo, int costFood, int costWood, int costGold)
    {
        bool showFood = false;
        bool showWood = false;
        bool showGold = false;
        GameObject foodContainerGo = Utils.FindGameObject(buttonGo, "FoodContainer");
        GameObject woodContainerGo = Utils.FindGameObject(buttonGo, "WoodContainer");
        // The third cost is shown in the container and label named Stone.
        GameObject goldContainerGo = Utils.FindGameObject(buttonGo, "StoneContainer");

        showFood = costFood > 0;
        showWood = costWood > 0;
        showGold = costGold > 0;

        // Show Costs
        Utils.FindGameObject(foodContainerGo, "FoodValue").GetComponent<Text>().text = costFood.ToString();
        Utils.FindGameObject(woodContainerGo, "WoodValue").GetComponent<Text>().text = costWood.ToString();
        Utils.FindGameObject(goldContainerGo, "StoneValue").GetComponent<Text>().text = costGold.ToString();

        // Labels are filled even when hidden. A cost of 0 food, 50 wood and 0 of the third leaves
        // only the wood container visible.
        foodContainerGo.SetActive(showFood);
        woodContainerGo.SetActive(showWood);
        goldContainerGo.SetActive(showGold);
    }
}
