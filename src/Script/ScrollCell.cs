/*
 * A list cell holding one row's ship and planet numbers. Subclasses override configureCellData to
 * draw from DataObject, and the base version does nothing.
 */
using UnityEngine;

namespace ReadDataStruct
{
    public class ScrollCellData
    {
        public int Ship_ID;
        public int Ship_key;
        public int Ship_colorNumber;
        public int Star_ID;
        public int Star_key;
        public int Star_colorNumber;
    }

    public class ScrollCell : MonoBehaviour
    {
        public ScrollCellData DataObject = new ScrollCellData();

        public virtual void configureCellData()
        {
        }
    }
}
