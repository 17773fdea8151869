namespace RalmeNex.UI
{
    /// <summary>
    /// View of one TableScrollView item. SetVisible gets the item's data when the cell comes into
    /// use and SetInvisible is called when it leaves; subclasses bind and unbind their data there.
    /// </summary>
    public class TableScrollViewCell : RectObject
    {
        public virtual void SetVisible(object data)
        {
            gameObject.SetActive(true);
        }

        public virtual void SetInvisible()
        {
            gameObject.SetActive(false);
        }
    }
}
