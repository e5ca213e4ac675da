/*
 * ScriptableObject tying a car's sprites to a lazily built asset loader. The loader is created on
 * the first read of strict, from this object's name and the generated Car Assets folder.
 */
using Assets.Code.Cars.assets;
using com.beltelor.LORVARELGame;
using com.beltelor.LORVARELLib.Functional;
using com.beltelor.LORVARELLib.ResourceReference;
using UnityEngine;

namespace Assets.Code.Cars {
  public class CarBinding : ScriptableObject {
    public CarSprites sprites;
    public readonly LazyVal<IAssetLoader<CarAssetsSO>> assetLoader;

    public CarBinding() {
      assetLoader = F.lazy<IAssetLoader<CarAssetsSO>>(() =>
        new AssetLoader<CarAssetsSO>(name, "Car Assets", BuildPaths.GENERATED_RESOURCES_DIR / "Car Assets")
      );
    }
  }
}
