/*
 * Gives placement gravity flags with fixed integer values: TOP 48, BOTTOM 80, LEFT 3, RIGHT 5,
 * CENTER_HORIZONTAL 1.
 */
namespace GooglePlayGames.BasicApi
{
  public enum Gravity
  {
    TOP = 48,
    BOTTOM = 80,
    LEFT = 3,
    RIGHT = 5,
    CENTER_HORIZONTAL = 1,
  }
}
