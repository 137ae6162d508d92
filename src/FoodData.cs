/*
 * Describes the menu entries and turns each food type into resource path strings. FoodData holds
 * an icon name, a food type and a lock type. The extension methods switch on FoodType to build the
 * model, game-UI and decoration paths. Any type not listed gives an empty string, and the salad
 * minigame treats an empty name as nothing to load.
 */
using UnityEngine;
using System;

using ZenmeNia;

public class FoodData
{
    /// <summary>
    /// The lock type defaults to TallenorLockType.Non, so unlocked entries can leave it out.
    /// </summary>
    public FoodData(string iconName, FoodType type, TallenorLockType locktype = TallenorLockType.Non)
    {
        IconName = iconName;
        foodType = type;
        LockType = locktype;
    }

    public string IconName;
    public FoodType foodType;
    public TallenorLockType LockType;
}

public static class FoodTypeExtensions
{
    public static string GetModelName(this FoodType type)
    {
        string name = string.Empty;
        switch (type)
        {
            case FoodType.Oatmeal:
                name = "New/Oatmeal_model";
                break;
            case FoodType.Salad:
                name = "New/Salad_model";
                break;
            case FoodType.Banana:
                name = "New/Banana_model";
                break;
            case FoodType.Pizza:
                name = "New/Pizza_model";
                break;
            case FoodType.Chocolate:
                name = "New/Chocolate_model";
                break;
        }
        return name;
    }
    public static string GetUIName(this FoodType type)
    {
        string name = string.Empty;
        switch (type)
        {
            case FoodType.Oatmeal:
                name = "New/Oatmeal_game_UI";
                break;
            case FoodType.Salad:
                name = "New/Salad_game_UI";
                break;
            case FoodType.Banana:
                name = "New/Banana_game_UI";
                break;
            case FoodType.Pizza:
                name = "New/Pizza_game_UI";
                break;
            case FoodType.Chocolate:
                name = "New/Chocolate_game_UI";
                break;
        }
        return name;
    }

    /// <summary>
    /// The index is zero-padded to three digits by {0:D3}, so Salad with index 7 gives
    /// "Salad/Salad_deco_007". Banana returns one fixed name whatever the index is.
    /// </summary>
    public static string GetFoodDecorateName(this FoodType type, int index)
    {
        string name = string.Empty;
        switch (type)
        {
            case FoodType.Oatmeal:
                name = string.Format("Oatmeal/Oatmeal_deco_{0:D3}", index);
                break;
            case FoodType.Salad:
                name = string.Format("Salad/Salad_deco_{0:D3}", index);
                break;
            case FoodType.Banana:
                name = "Banana_game_UI";
                break;
            case FoodType.Pizza:
                name = string.Format("pizza/pizza_deco_{0:D3}", index);
                // For Pizza index 2, the int overload of Random.Range(1, 3) excludes 3, so the
                // suffix is "_1" or "_2", as in "pizza/pizza_deco_002_1". Repeated calls can
                // return different names.
                if (index == 2)
                    name += "_" + UnityEngine.Random.Range(1, 3);
                break;
            case FoodType.Chocolate:
                name = string.Format("Chocolate/chocolate_deco_{0:D3}", index);
                break;
        }
        return name;
    }
}
