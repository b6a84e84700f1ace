/*
 * Bindable wrapper for one chapter: it keeps the chapter data and holds a bindable list of level
 * models for the view.
 */
using Gravity.ColorRoad;
using Gravity.DataBinding;

public class ChapterItemModel : BindableObject {
    #region 所有数据
    private ChapterData nestData;
    private ObservableList<LevelItemModel> levelItemList;
    #endregion
    #region 过渡数据
    public ObservableList<LevelItemModel> LevelItemList {
        get { return levelItemList; }
        set { SetProperty(ref levelItemList, value, "LevelItemList"); }
    }
    public string ChapterIndex {
        get { return nestData.ChapterID + ""; }
    }
    #endregion
    #region 暂时不用设置
    public ChapterItemModel(ChapterData data) {
        nestData = data;
        // Starts empty; replacing it through LevelItemList raises a change notification, this
        // constructor write does not.
        levelItemList = new ObservableList<LevelItemModel>();
    }
    #endregion
}
