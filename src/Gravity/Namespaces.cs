// Namespaces of the Gravity framework that files name in a using but take nothing from here.
namespace Gravity.Common { }
namespace GravityEx.Core { }
namespace Gravity.IO { }
namespace Gravity.IO.ZLib { }
namespace Gravity.Util { }
namespace Gravity.Data { }
namespace Gravity.Log { }
