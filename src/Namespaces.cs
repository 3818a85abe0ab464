// Namespaces the scripts import (`using X;`) but take nothing from.
namespace GameData { }
namespace ItemManger { }
namespace PayType { }
namespace Security { }
namespace Cross { }
namespace GameDefine { }
namespace Bundles { }
namespace AssemblyCSharp { }
