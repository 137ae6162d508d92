// The game's common namespace: FoodItemButton, FreeStyleSceneManager and the jump camera scripts name
// it in using lines; nothing in it is used.
namespace Game.Common
{
}
