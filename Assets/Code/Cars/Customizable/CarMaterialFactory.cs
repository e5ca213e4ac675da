/*
 * Empty class whose instance travels inside CarSprites.LoaderArgs.
 */
namespace Assets.Code.Cars.Customizable {
  public class CarMaterialFactory { }
}
