/*
 * The controller of the piano game's play screen.
 */
namespace Caltevia.TileMaster
{
    public class MainGameSceneController : SSController
    {
    }
}
