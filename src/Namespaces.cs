// Namespaces that files name in a using but take nothing from.
namespace Lib.UnityBase { }
namespace Booster { }
