// Namespaces of the launcher's libraries that files name in a using but take nothing from here.
namespace console.cc { }
namespace system.tool { }
namespace AudioSystem { }
