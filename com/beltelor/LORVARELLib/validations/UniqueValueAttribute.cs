/*
 * An attribute that only stores the category string it is given.
 */
using System;

namespace com.beltelor.LORVARELLib.validations {
  public class UniqueValueAttribute : Attribute {
    public readonly string category;

    public UniqueValueAttribute(string category) { this.category = category; }
  }
}
