/*
 * Lists every cached activity of one type as reward rows stacked top to bottom in goList. Create
 * stores the type in a static field and then always builds a fresh window through CreateNew, not
 * Create, so reopening replaces the panel. MasterWnd then starts InitDisplay, which reads that
 * static type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AccumulateChargePanel : MasterWnd
{
    public GameObject goList;
    private static int m_iActivityType;

    protected override IEnumerator InitDisplay()
    {
        List<object> list = new List<object>();
        ActivitiesData.GetDataByType(m_iActivityType, list);
        int iY = 0;
        for (int i = 0; i < list.Count; ++i)
        {
            // The row number is 1-based, i + 1.
            ActivityAwardItem.CreateItem(i + 1, (ActivitiesData)list[i], goList, delegate(GameObject go)
            {
                // Each callback places its row at the running iY and then moves iY down by that
                // row's height. Rows of height 80 and 60 land at 0 and -80, and the next one at
                // -140.
                go.transform.localPosition = new Vector3(0, iY, 0);
                iY -= go.GetComponent<ActivityAwardItem>().GetWindowHeight();
            });
        }
        yield return 1;
    }

    public static void Create(int iActivityType)
    {
        m_iActivityType = iActivityType;
        MasterWnd.CreateNew("Activities/AccumulateChargePanel", null, null);
    }
}
