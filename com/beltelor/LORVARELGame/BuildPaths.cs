/*
 * Project-relative root for generated resources; the / operator builds subpaths from it.
 */
using com.beltelor.LORVARELLib.Data;

namespace com.beltelor.LORVARELGame {
  public static class BuildPaths {
    public static readonly PathStr GENERATED_RESOURCES_DIR = new PathStr("Assets/Generated/Resources");
  }
}
