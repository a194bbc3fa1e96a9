/*
 * Runs a three-reel slot display: each reel is a column of three labels spaced 880 units apart
 * that scroll upward and wrap around while spinning, then snap to a rest position showing a result
 * digit. Start builds the columns and the per-reel state lists, which all share index 0 = left, 1
 * = mid, 2 = right. BarStar and BarStop, triggered here by the D and F keys, only change each
 * reel's stage after a delay. Update then moves every reel each frame through HandleBar according
 * to that stage.
 */
using UnityEngine;
using System.Collections.Generic;
public class TestLuckBar : MonoBehaviour {
    /// <summary>
    /// STOP leaves a reel untouched, CONDUCT spins it, and ENDING snaps it once to its result and
    /// then returns it to STOP.
    /// </summary>
    public enum LuckBarStage
    {

        STOP,
        CONDUCT,
        ENDING,
    }
    public GameObject left;
    public GameObject mid;
    public GameObject right;
    /// <summary>
    /// Speeds are in local units added per frame, not per second.
    /// </summary>
    public const float m_fMaxSpeed = 40;
    public const float m_fAddSpeed = 5.0f;
    /// <summary>
    /// Each list holds one reel's labels ordered top to bottom, and HandleBar rotates that order
    /// while the reel wraps.
    /// </summary>
    private List<GameObject> m_lefts = new List<GameObject>();
    private List<GameObject> m_mids = new List<GameObject>();
    private List<GameObject> m_rights = new List<GameObject>();
    /// <summary>
    /// These lists are indexed by reel and are filled in Start, so HandleBar must not run on a reel
    /// before Start has added its entries.
    /// </summary>
    private List<float> m_curSpeed = new List<float>();
    private List<LuckBarStage> m_curStage = new List<LuckBarStage>();
    private List<int> m_barResult = new List<int>();
	void Start () {
         m_lefts.Add(left);
         for (int i = 1; i < 3; i++)
         {
             // The clone is parented and scaled like the template so its local position lines up
             // in the same column.
             GameObject go = Instantiate(left) as GameObject;
             go.transform.parent = left.transform.parent;
             go.transform.localScale = left.transform.localScale;
             go.transform.localPosition = left.transform.localPosition - new Vector3(0,880*i,0);
             m_lefts.Add(go);
         }
         m_mids.Add(mid);
         for (int i = 1; i < 3; i++)
         {
             GameObject go = Instantiate(mid) as GameObject;
             go.transform.parent = mid.transform.parent;
             go.transform.localScale = mid.transform.localScale;
             go.transform.localPosition = mid.transform.localPosition - new Vector3(0, 880 * i, 0);
             m_mids.Add(go);
         }

         m_rights.Add(right);
         for (int i = 1; i < 3; i++)
         {
             GameObject go = Instantiate(right) as GameObject;
             go.transform.parent = right.transform.parent;
             go.transform.localScale = right.transform.localScale;
             go.transform.localPosition = right.transform.localPosition - new Vector3(0, 880 * i, 0);
             m_rights.Add(go);
         }
         m_curSpeed.Add(0);
         m_curSpeed.Add(0);
         m_curSpeed.Add(0);
         m_curStage.Add(LuckBarStage.STOP);
         m_curStage.Add(LuckBarStage.STOP);
         m_curStage.Add(LuckBarStage.STOP);
         m_barResult.Add(0);
         m_barResult.Add(1);
         m_barResult.Add(2);
	}
	
    public void BarStar()
    {
        for (int i = 0; i < m_curSpeed.Count; i++)
        {
            m_curSpeed[i] = 0;
            m_curStage[i] = LuckBarStage.STOP;
        }
        m_lefts[0].GetComponent<UILabel>().text = "0123456789";
        m_mids[0].GetComponent<UILabel>().text = "0123456789";
        m_rights[0].GetComponent<UILabel>().text = "0123456789";
        // The right reel starts first and the left reel 0.2 s later; Invoke finds these methods by
        // their name strings, so renaming them breaks the stagger.
        Invoke("start3", 0.0f);
        Invoke("start2", 0.1f);
        Invoke("start1", 0.2f);
    }
    void start1()
    {
        m_curStage[0] =  LuckBarStage.CONDUCT;
    }
    void start2()
    {
        m_curStage[1] = LuckBarStage.CONDUCT;
    }
    void start3()
    {
        m_curStage[2] = LuckBarStage.CONDUCT;
    }
    public void BarStop()
    {
        // The results are fixed at 5, 2 and 1 before the reels are told to stop.
        m_barResult[0] = 5;
        m_barResult[1] = 2;
        m_barResult[2] = 1;
        // The reels stop from right to left, 0.4 s apart.
        Invoke("end3", 0.0f);
        Invoke("end2", 0.4f);
        Invoke("end1", 0.8f);
    }
    void end1()
    {
        m_curStage[0] = LuckBarStage.ENDING;
    }
    void end2()
    {
        m_curStage[1] = LuckBarStage.ENDING;
    }
    void end3()
    {
        m_curStage[2] = LuckBarStage.ENDING;
    }
	void Update () {
        if (Input.GetKeyUp(KeyCode.D))
        {
            BarStar();
        }
        if (Input.GetKeyUp(KeyCode.F))
        {
            BarStop();
        }
        HandleBar(m_lefts,0);
        HandleBar(m_mids,1);
        HandleBar(m_rights,2);
	}
    private void HandleBar(List<GameObject> gos,int index)
    {
        float curSpeed = m_curSpeed[index];
        LuckBarStage curStage = m_curStage[index]; 
        switch (curStage)
        {
            case LuckBarStage.CONDUCT:
                // Speed climbs by 5 each frame (5, 10, … 40), so it reaches the cap of 40 after
                // eight frames.
                if (curSpeed < m_fMaxSpeed)
                {
                    curSpeed += m_fAddSpeed;
                }
                for (int i = 0; i < gos.Count; i++)
                {
                    gos[i].transform.localPosition += new Vector3(0, curSpeed, 0);
                }
                // When the top label passes y 1100, it is moved 880 below the current bottom label
                // and sent to the end of the list, so the three labels loop like a wheel.
                if (gos[0].transform.localPosition.y > 1100)
                {
                    gos[0].transform.localPosition = gos[gos.Count - 1].transform.localPosition - new Vector3(0, 880, 0);
                    GameObject go = gos[0];
                    gos.RemoveAt(0);
                    gos.Add(go);
                }
                m_curSpeed[index] = curSpeed;
                break;
            case LuckBarStage.ENDING:
                Vector3 end =gos[0].transform.localPosition;
                // Every label in the column is placed at y 112, with the others stacked 880 apart
                // below it, so the column snaps into place in a single frame.
                end.y = 0.112f*1000;
                for(int i = 0;i<gos.Count;i++)
                {
                   gos[i].transform.localPosition = end - new Vector3(0,880*i,0);  
                }
                // Only the front label shows the result digit.
                gos[0].GetComponent<UILabel>().text = m_barResult[index] +"";
                m_curStage[index] = LuckBarStage.STOP;
                break;
        }
    }
}
