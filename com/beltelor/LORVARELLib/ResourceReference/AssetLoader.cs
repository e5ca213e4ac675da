/*
 * Loads an asset of type A synchronously from Resources at runtimeDir/name, so 'Car Assets' and
 * 'Buggy' give 'Car Assets/Buggy', and throws naming the type and path when nothing is found;
 * editorDir is only stored.
 */
using System;
using com.beltelor.LORVARELLib.Data;
using UnityEngine;

namespace com.beltelor.LORVARELLib.ResourceReference {
  public class AssetLoader<A> : IAssetLoader<A> where A : UnityEngine.Object {
    public readonly PathStr editorDir;
    public string assetRuntimeResourcePath { get; }

    public AssetLoader(string name, string runtimeDir, PathStr editorDir) {
      assetRuntimeResourcePath = $"{runtimeDir}/{name}";
      this.editorDir = editorDir;
    }

    public A loadSync() =>
      Resources.Load<A>(assetRuntimeResourcePath)
      ?? throw new Exception($"Can't load {typeof(A).Name} from Resources at '{assetRuntimeResourcePath}'");
  }
}
