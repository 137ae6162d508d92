/// <summary>
/// Restaurant enums: movement state, chocolate and pizza preparation steps in declaration order,
/// and the tip shown at each dish step. Every enum starts with None at zero.
/// </summary>
public enum MoveType
{
    None,
    Moveing,
    Hurt,
    Finish,
    
}

public enum ChocolateStep
{
    None,
    Pour,
    Cream,
    Topping,
}

public enum CookPizzaStep
{
    None,
    Smear,
    Cheese,
    Decorate,
    Bake,
    Cut,
}

public enum RestaurantTipType
{
    None,
    SaladCutHorizontal,
    SaladCutVertical,
    SaladCheeseLeftRight,
    SaladSauceLeft,
    SaladDecorateLeftDown,
    SaladDragLeft,
    BananaPeelCutDown,
    Pizza_ketchup,
    Pizza_Cut1,
    Pizza_Cut2,
    Pizza_Cut3,
    Pizza_Decorate,
    Chocolate_pour,
    Chocolate_Decorate,
    Oatemal_Decorate,
}
