// Namespace of the launcher's dialog library that UIManager_RollBall names in a using but takes nothing from.
namespace BELMEZA.UI.Dialog { }
