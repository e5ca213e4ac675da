using System.Threading.Tasks;
using com.beltelor.LORVARELLib.Logger;
using UnityEngine;

namespace com.beltelor.LORVARELLib.Extensions {
  public static class WWWExts {
    public static void trackWWWSend(this WWW www, string prefix, WWWForm form) =>
      Task.Run(async () => {
        while (!www.isDone) await Task.Delay(10);
        if (www.error != null) Log.d.error($"{prefix}: POST failed: {www.error}");
        else Log.d.info($"{prefix}: POST done: {www.text}");
      });
  }
}
