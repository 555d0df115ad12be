/// <summary>
/// Imported by `using static` in EventStateManager; it declares no members.
/// </summary>
public class BaseSaveObject
{
}

// Namespaces that scripts import and take nothing from.
namespace GameSystem { }
namespace VISUALPROGRAMING { }
namespace SaveData { }
namespace RandomGenerate { }
