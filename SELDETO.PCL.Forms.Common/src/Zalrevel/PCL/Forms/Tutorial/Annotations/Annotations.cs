#region

using System;
using System.Diagnostics.CodeAnalysis;

#endregion

#pragma warning disable 1591, 3019
// ReSharper disable InheritdocConsiderUsage, CheckNamespace, InconsistentNaming

namespace Zalrevel.PCL.Forms.Tutorial.Annotations
{
  /// <summary>
  /// Kind of condition checked by an assertion method
  /// </summary>
  public enum AssertionConditionType
  {
    IS_TRUE = 0,
    IS_FALSE = 1,
    IS_NULL = 2,
    IS_NOT_NULL = 3,
  }

  /// <summary>
  /// How a method accesses a collection
  /// </summary>
  [Flags]
  public enum CollectionAccessType
  {
    None = 0,
    Read = 1,
    ModifyExistingContent = 2,
    UpdatedContent = ModifyExistingContent | 4,
  }

  [Flags]
  [SuppressMessage("ReSharper", "UnusedMember.Global")]
  [SuppressMessage("Microsoft.Performance", "CA1027:MarkEnumsWithFlags", Justification = "Reviewed.")]
  public enum ImplicitUseKindFlags
  {
    Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
    /// <summary>Only entity marked with attribute considered used</summary>
    Access = 1,
    /// <summary>Indicates implicit assignment to a member</summary>
    Assign = 2,
    /// <summary>
    /// Indicates implicit instantiation of a type with fixed constructor signature.
    /// That means any unused constructor parameters won't be reported as such.
    /// </summary>
    InstantiatedWithFixedConstructorSignature = 4,
    /// <summary>Indicates implicit instantiation of a type</summary>
    InstantiatedNoFixedConstructorSignature = 8,
  }

  /// <summary>
  /// Specify what is considered to be used implicitly when marked
  /// as used implicitly
  /// </summary>
  [Flags]
  [SuppressMessage("ReSharper", "UnusedMember.Global")]
  [SuppressMessage("Microsoft.Performance", "CA1027:MarkEnumsWithFlags", Justification = "Reviewed.")]
  public enum ImplicitUseTargetFlags
  {
    Default = Itself,
    Itself = 1,
    /// <summary>Members of entity marked with attribute are considered used</summary>
    Members = 2,
    /// <summary>Entity marked with attribute and all its members considered used</summary>
    WithMembers = Itself | Members,
  }
}

// ReSharper restore InheritdocConsiderUsage, CheckNamespace, InconsistentNaming
#pragma warning restore 1591, 3019
