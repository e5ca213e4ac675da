/*
 * Registers commands under "prefix: name" keys, so the prefix Ads and the name show give "Ads:
 * show"; registering the same key again replaces the earlier action.
 */
using System;

namespace com.beltelor.LORVARELLib.Components.DebugConsole {
  public struct DConsoleRegistrar {
    readonly DConsole console;
    readonly string prefix;

    public DConsoleRegistrar(DConsole console, string prefix) {
      this.console = console;
      this.prefix = prefix;
    }

    public void register(string name, Action run) => console.commands[$"{prefix}: {name}"] = run;
  }
}
