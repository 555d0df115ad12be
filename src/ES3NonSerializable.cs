using System;

/// <summary>
/// Represents fields and methods which cannot be serialized by Easy Save 3.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Field | AttributeTargets.Property)]
public class ES3NonSerializable : Attribute
{

}
