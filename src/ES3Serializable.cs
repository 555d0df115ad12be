using System;

/// <summary>
/// Represents fields and methods that can be serialized by Easy Save 3.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
public class ES3Serializable : Attribute
{

}
