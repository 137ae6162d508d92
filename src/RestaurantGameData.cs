/*
 * Holds shared restaurant state: static animation descriptors, the menu list, the recorded salad
 * decorations and the container for placed decorations. The constructor builds the menu once in
 * the fixed order oatmeal, banana, salad, pizza, chocolate. GetFoodDatas returns that same list
 * instead of a copy. CloseTarget and CleanData both use trigerTarget: while it is set, positions
 * under two world units away count as close, and after CleanData the check reports false.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using ZenmeNia;

public class RestaurantGameData
{
    public static CCAnimationData EatBanana1 = new CCAnimationData("restaurant_eating_food_banana");
    public static CCAnimationData EatBanana2 = new CCAnimationData("restaurant_eating_food_banana_01");
    public static CCAnimationData EatOatmeal = new CCAnimationData("restaurant_eating_food_oatmeal");
    public static CCAnimationData EatSalad = new CCAnimationData("restaurant_eating_food_salad");
    public static CCAnimationData EatPizza = new CCAnimationData("restaurant_eating_food_pizza");
    public static CCAnimationData Eatchocolate = new CCAnimationData("restaurant_eating_food_chocolate");
    public static CCAnimationData Standby1 = new CCAnimationData("restaurant_eating_food_standby01");
    public static CCAnimationData Standby2 = new CCAnimationData("restaurant_eating_food_standby02");
    public static CCAnimationData smile = new CCAnimationData("restaurant_eating_food_smile");
    public static CCAnimationData Satified = new CCAnimationData("restaurant_eating_food_satisfied");
    public static CCAnimationData Unsatified = new CCAnimationData("restaurant_eating_food_unsatisfied");

    private List<FoodData> foodDatas;
    /// <summary>
    /// The salad minigame fills this with each decoration index once and clears it when a round
    /// starts.
    /// </summary>
    public List<int> saladDecorate;
    public GameObject trigerTarget;
    /// <summary>
    /// Container for placed decorations. It is created on the first drop, and CleanData does not
    /// reset it.
    /// </summary>
    public GameObject foodAddDecoreate;

    public RestaurantGameData()
    {
        InitData();
    }

    private void InitData()
    {
        InitFoodDatas();
    }

    private void InitFoodDatas()
    {
        foodDatas = new List<FoodData>();
        var data = new FoodData("kitchen_icon_oatmeal", FoodType.Oatmeal, TallenorLockType.Non);
        foodDatas.Add(data);
        data = new FoodData("kitchen_icon_banana", FoodType.Banana, TallenorLockType.RV);
        foodDatas.Add(data);
        data = new FoodData("kitchen_icon_salad", FoodType.Salad, TallenorLockType.Non); 
        foodDatas.Add(data);
        data = new FoodData("kitchen_icon_pizza", FoodType.Pizza, TallenorLockType.RV);
        foodDatas.Add(data);
        data = new FoodData("kitchen_icon_chocolate", FoodType.Chocolate, TallenorLockType.Non);
        foodDatas.Add(data);
    }

    public List<FoodData> GetFoodDatas()
    {
        return foodDatas;
    }

    public bool CloseTarget(Vector3 pos)
    {
        if (trigerTarget == null)
        {
            return false;
        }
        // The test is strictly less than 2, so a point exactly 2 units away does not count as
        // close.
        return Vector3.Distance(trigerTarget.transform.position, pos) < 2f;
    }

    public void CleanData()
    {
        trigerTarget = null;
    }
}
