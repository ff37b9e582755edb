/*
 * reset grows the cell list by cloning the template next to it, then gives each of the first count
 * cells fresh data and asks it to redraw. Any type other than 0 is filled as ships. Cells are only
 * ever added, so cells left over from a longer earlier fill keep their old data and stay visible.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ReadDataStruct
{
    /// <summary>
    /// 图鉴的行星/飞船列表：每个行星(0)或飞船(1)一格，格子从HandBook的plantsUnit/spacecragtUnit复制
    /// </summary>
    public class ScrollLoopController : MonoBehaviour
    {
        private List<ScrollCell> cells = new List<ScrollCell>();

        public void reset(int type)
        {
            GameObject unit = type == 0 ? HandBook._instence.plantsUnit : HandBook._instence.spacecragtUnit;
            int count = type == 0 ? PlanentDataMaganer._instance.GetAllData().Count : ReadAirshipData._instance.GetAllData().Count;
            for (int i = 0; i < count; i++)
            {
                if (i >= cells.Count)
                {
                    GameObject a_unit = Instantiate(unit);
                    // SetParent keeps the world placement, so the local scale is set back to one
                    // on the next line.
                    a_unit.transform.SetParent(unit.transform.parent);
                    a_unit.transform.localScale = Vector3.one;
                    // Activated explicitly, since the clone starts with the template's active
                    // state.
                    a_unit.SetActive(true);
                    cells.Add(a_unit.GetComponent<ScrollCell>());
                }
                ScrollCellData data = new ScrollCellData();
                if (type == 0)
                {
                    //第i+1个星球：遇到时的星球皮肤，未到达为0
                    List<string> passed = LoadPassedPlanetRecord._instance.passedPlanetList;
                    // Planets beyond the passed record get 0, and int.Parse throws on a
                    // non-numeric record. For example, with 2 records, index 4 gets Star_ID 0 and
                    // colour number 5.
                    data.Star_ID = i < passed.Count ? int.Parse(passed[i]) : 0;
                    data.Star_key = data.Star_ID;
                    data.Star_colorNumber = i + 1;
                }
                else
                {
                    DataStruct.AirShipDataStruct ship = ReadAirshipData._instance.GetAllData()[i];
                    data.Ship_ID = ship.ID;
                    // Ship keys must parse as integers, or this throws.
                    data.Ship_key = int.Parse(ship.Key);
                    data.Ship_colorNumber = i + 1;
                }
                cells[i].DataObject = data;
                cells[i].configureCellData();
            }
        }
    }
}
