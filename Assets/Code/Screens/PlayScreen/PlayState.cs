/*
 * Two byte-sized states; PLAYING is zero and therefore the default value.
 */
namespace Assets.Code.Screens.PlayScreen {
  public enum PlayState : byte { PLAYING, PAUSED }
}
