/*
 * Spawns, only when enabled, a scene-persistent object whose per-frame update switches two
 * time-scale multipliers, 5 and 2, on while S or D is held.
 */
using com.beltelor.LORVARELLib.Components.Interfaces;
using com.beltelor.LORVARELLib.Utilities;
using UnityEngine;
using KeyCode = UnityEngine.KeyCode;

namespace Assets.Code.Utils {
  public class TestingShortcuts : MonoBehaviour, IMB_Update {
    /// <summary>
    /// True in the editor, in debug builds, or in any Windows player build.
    /// </summary>
    public static bool enabled =>
      Application.isEditor || Debug.isDebugBuild || Application.platform == RuntimePlatform.WindowsPlayer;

    public static void init() {
      if (enabled) {
        var go = new GameObject("Testing Shortcuts");
        DontDestroyOnLoad(go);
        go.AddComponent<TestingShortcuts>();
      }
    }

    readonly TimeScaleMultiplier five = TimeScaleMultiplier.a(5, false);
    readonly TimeScaleMultiplier two = TimeScaleMultiplier.a(2, false);

    public void Update() {
      // Set every frame from the key state, so releasing the key switches it off again.
      five.active = Input.GetKey(KeyCode.S);
      two.active = Input.GetKey(KeyCode.D);
    }
  }
}
