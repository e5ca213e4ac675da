/*
 * Contract for loading an asset synchronously from a known runtime resource path.
 */
namespace com.beltelor.LORVARELLib.ResourceReference {
  public interface IAssetLoader<out A> {
    string assetRuntimeResourcePath { get; }
    A loadSync();
  }
}
