/*
 * Runs an in-match scoreboard that is shown while a touch is held. Six row objects are created
 * once at Start, and then the panel hides itself. While it is open, UpdateTable runs every second:
 * it collects each player's RoomStatsRow, sorts by kills and fills the rows in rank order, hiding
 * any rows left over. Releasing the touch hides the panel and stops the repeat.
 */
using System.Collections.Generic;
using UnityEngine;

public class TableRuntimeComponent : MonoBehaviour
{
    private bool isOpened = false;
    private GameObject[] m_tableRows;

    public GameObject tableRowPrefab;
    public GameObject tableToHoldRows;
    private void Start()
    {
        PrepareTable();
        isOpened = false;
        gameObject.SetActive(false);
    }

    private void PrepareTable()
    {
        // Six rows are made up front and reused on every refresh.
        m_tableRows = new GameObject[6];
        for (int i = 0; i < m_tableRows.Length; i++)
        {
            m_tableRows[i] = GameObject.Instantiate<GameObject>(tableRowPrefab);
            m_tableRows[i].transform.SetParent(tableToHoldRows.transform);
            // SetParent keeps world scale by default, so the local scale is reset to 1 to undo the
            // adjustment made for the parent.
            m_tableRows[i].transform.localScale = new Vector3(1, 1, 1);
        }
    }

    private void UpdateTable()
    {
        List<PhotonView> rows = MonoSingleton<GameController>.instance.PhotonViews;
        List<RoomStatsRow> data = new List<RoomStatsRow>();
        for (int i = 0; i < rows.Count; i++)
        {
            // Entries that compare equal to null, such as destroyed views, are skipped and get no
            // row.
            if (rows[i] == null)
            {
                continue;
            }
            data.Add(rows[i].GetComponent<PlayerController>().Row);
        }
        var dataArray = data.ToArray();
        BubbleSort(dataArray);
        for (int i = 0; i < dataArray.Length; i++)
        {
            RoomStatsRow row = dataArray[i];
            RankingUserComponent rankingUserComponent = m_tableRows[i].GetComponent<RankingUserComponent>();
            rankingUserComponent.gameObject.SetActive(true);
            rankingUserComponent.SetUser(row);
            rankingUserComponent.Pos = (i + 1).ToString();
        }

        for (int i = dataArray.Length; i < m_tableRows.Length; i++)
        {
            m_tableRows[i].SetActive(false);
        }
    }

    /// <summary>
    /// Sorts in place by kills, highest first; it swaps only on strictly fewer kills, so tied
    /// players keep their order. Example: kills 2,5,3 become 5,2,3 and then 5,3,2 in the first
    /// pass.
    /// </summary>
    private void BubbleSort(RoomStatsRow[] data)
    {
        int i, j;
        int size = data.Length;
        for (j = size - 1; j > 0; j--)
        {
            for (i = 0; i < j; i++)
            {
                if (data[i].kills < data[i + 1].kills)
                {
                    var temp = data[i + 1];
                    data[i + 1] = data[i];
                    data[i] = temp;
                }
            }
        }

    }

    public void OnTounch()
    {
        if (isOpened)
        {
            return;
        }

        isOpened = true;
        this.gameObject.SetActive(isOpened);
        // UpdateTable is invoked by name, so renaming it breaks the refresh; the first call runs
        // at once, then once every second.
        InvokeRepeating("UpdateTable", .0f, 1f);
    }

    public void OnTouchRelease()
    {
        isOpened = false;
        this.gameObject.SetActive(isOpened);
        CancelInvoke("UpdateTable");
    }
}
