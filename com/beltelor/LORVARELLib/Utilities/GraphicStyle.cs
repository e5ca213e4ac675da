/*
 * A class with no members, marked Serializable.
 */
using System;

namespace com.beltelor.LORVARELLib.Utilities {
  [Serializable]
  public class GraphicStyle { }
}
