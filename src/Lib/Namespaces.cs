// Namespace that a file names in a using but takes nothing from.
namespace Lib.UnityBase { }
