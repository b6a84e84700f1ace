/*
 * One song of the song list.
 */
namespace Caltevia.TileMaster
{
    public class SongDataModel
    {
        public string name;
    }
}
