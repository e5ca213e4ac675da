/*
 * Singleton command registry. show clears every command and then invokes onShow, so subscribers
 * register their commands again on each show. registrarFor hands out registrars that write
 * prefixed entries into commands.
 */
using System;
using System.Collections.Generic;
using com.beltelor.LORVARELLib.Functional;

namespace com.beltelor.LORVARELLib.Components.DebugConsole {
  public class DConsole {
    public static readonly DConsole instance = new DConsole();
    public readonly Dictionary<string, Action> commands = new Dictionary<string, Action>();
    public event Act<DConsole> onShow;

    DConsole() { }

    public void show() {
      commands.Clear();
      onShow?.Invoke(this);
    }

    public DConsoleRegistrar registrarFor(string prefix) => new DConsoleRegistrar(this, prefix);
  }
}
