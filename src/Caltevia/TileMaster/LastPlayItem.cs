/*
 * Song item that shows a song's name in its title label whenever a different model is assigned.
 */
using UnityEngine;

namespace Caltevia.TileMaster
{
    public class LastPlayItem : MonoBehaviour
    {
        [SerializeField]
        UILabel lbSongTitle;
        [SerializeField]
        UISprite imgCDCover;

        SongDataModel model;

        public SongDataModel Model
        {
            get
            {
                return model;
            }

            set
            {
                // Assigning the same model again skips the refresh.
                if(model != value)
                {
                    model = value;
                    RefreshView();
                }
            }
        }

        void RefreshView()
        {
            lbSongTitle.text = model.name;
        }
    }
}
