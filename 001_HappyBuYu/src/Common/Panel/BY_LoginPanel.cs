/*
 * Shows the login dialog and keeps a most-recent-first list of saved accounts, stored in
 * PlayerPrefs as username:password pairs joined by commas. Start reads that string and builds one
 * clickable row per account by cloning name_lab. AddSavedUserLoginInfo moves or adds an account to
 * the front, renames the rows so the sorted grid keeps that order, and writes the list back.
 * OnClick checks input lengths before calling BY_JalberoLobbyCmd.Login, toggles the dropdown and
 * password visibility, and fills the fields from a clicked row. A static flag checked once per
 * second lets other code ask for the dialog.
 */
using System.Collections.Generic;
using Happy_BuYu.Common;
using Happy_BuYu.GlobalVO;
using PokerBase.UI;
using UnityEngine;

namespace Common.Panel
{
    public class BY_LoginPanel : BasePanel
    {
        /// <summary>
        /// PlayerPrefs key, read in Start and rewritten by AddSavedUserLoginInfo.
        /// </summary>
        public const string SAVED_LOGININFO = "SavedLoginINfo";
        public static BY_LoginPanel Instance = null;
        /// <summary>
        /// Setting this to true asks for the dialog; JudgeDelayDisplay shows it on its next
        /// one-second tick and clears the flag, so each request shows it once.
        /// </summary>
        public static bool m_bDelayShow;

        public UISprite mask_spr;
        public UIInput password;
        public UIInput ID;
        public UIButton login_btn;
        public UIButton close_btn;
        public UIButton select_btn;
        public UIButton eye_btn;
        public UISprite select_bg_spr;
        public UIGrid select_grid;
        /// <summary>
        /// Template label, kept inactive and cloned for each saved account row.
        /// </summary>
        public UILabel name_lab;

        /// <summary>
        /// List order is display order, with the most recent account at index 0.
        /// </summary>
        private List<LoginInfo> m_lisSavedView = new List<LoginInfo>();

        public override void Start()
        {
            base.Start();
            // Starting height for an empty list; CreateViewGrid replaces it as soon as an account
            // is loaded.
            select_bg_spr.height = 100;
            string strPlayerSaved = PlayerPrefs.GetString(SAVED_LOGININFO, string.Empty);
            if (strPlayerSaved != string.Empty)
            {
                // Stray commas yield no entries, and each entry must split into exactly two parts
                // on ':', so a name or password that contains a colon is not restored.
                string[] strSavedArr = strPlayerSaved.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (strSavedArr != null)
                {
                    for (int i = 0; i < strSavedArr.Length; i++)
                    {
                        string[] accInfo = strSavedArr[i].Split(new char[] { ':' });
                        if (accInfo != null && accInfo.Length == 2)
                        {
                            CreateViewGrid(accInfo[0], accInfo[1]);
                        }
                    }
                }
                else
                {
                    string[] accInfo = strPlayerSaved.Split(new char[] { ':' });
                    if (accInfo != null && accInfo.Length == 2)
                    {
                        CreateViewGrid(accInfo[0], accInfo[1]);
                    }
                }
                // Asks the grid to lay out the new rows on its next update.
                select_grid.repositionNow = true;
            }

            name_lab.gameObject.SetActive(false);
            select_bg_spr.gameObject.SetActive(false);
            gameObject.SetActive(false);

            // Brings the panel status in line with the object deactivated just above.
            m_status = PanelStatus.ALREADY_LEAVE_SCREEN;

            //仅仅为了弹登陆框的时候 背景变暗
            AddClick(mask_spr.gameObject);

            // Polls m_bDelayShow once per second for the panel's lifetime.
            InvokeRepeating("JudgeDelayDisplay", 1f, 1f);
        }

        /// <summary>
        /// The dialog grows in linearly from 1% scale over 0.55 s.
        /// </summary>
        protected override bool SetScaleTween(ref float scaleX, ref float scaleY, ref float duration, ref UITweener.Method method)
        {
            scaleX = 0.01f;
            scaleY = 0.01f;
            duration = 0.55f;
            method = UITweener.Method.Linear;
            return true;
        }

        /// <summary>
        /// It also fades from alpha 0 to 1 over the same 0.55 s with ease-in-out.
        /// </summary>
        protected override bool SetAlphaTween(ref float startAlpha, ref float endAlpha, ref float duration, ref UITweener.Method method)
        {
            startAlpha = 0;
            endAlpha = 1;
            duration = 0.55f;
            method = UITweener.Method.EaseInOut;
            return true;
        }

        //延迟显示功能
        private void JudgeDelayDisplay()
        {
            if (m_bDelayShow)
            {
                m_bDelayShow = false;
                SetVisible(true);
            }
        }


        private void CreateViewGrid(string name, string pass)
        {
            LoginInfo lif = new LoginInfo();

            // The clone shares the template's parent and is registered with AddClick, so OnClick
            // can match it against the row's goView.
            GameObject go = Instantiate(name_lab.gameObject) as GameObject;
            go.transform.parent = name_lab.gameObject.transform.parent;
            go.transform.localScale = Vector3.one;
            go.SetActive(true);
            lif.goView = go;
            lif.Init(1, name, pass);
            m_lisSavedView.Add(lif);

            // Dropdown height is 32 per row plus 7, so three rows give 103.
            select_bg_spr.height = m_lisSavedView.Count * 32 + 7;

            AddClick(go);
        }

        /// <summary>
        /// Showing is a no-op while the dialog is already active, so typed input is not
        /// overwritten; otherwise the fields are filled from the globals before entering.
        /// </summary>
        public void SetVisible(bool bVisible)
        {
            if (bVisible)
            {
                if (gameObject.activeSelf)
                {
                    return;
                }

                InitLoginPanel();
                EnterScene();
            }
            else
            {
                LeaveScene();
            }
        }



        /// <summary>
        /// Keeps the list most recent first; a known username moves to the front, and a new one
        /// added to a full list of ten reuses the last row's label object, so the count stays 10.
        /// </summary>
        public void AddSavedUserLoginInfo(string username, string password)
        {
            LoginInfo lif = null;

            //已存在该账号则更新排序
            for (int i = 0; i < m_lisSavedView.Count; i++)
            {
                if (username == m_lisSavedView[i].username)
                {
                    lif = m_lisSavedView[i];
                    m_lisSavedView.RemoveAt(i);
                    break;
                }
            }

            //总数达到十个，把最后一个删了
            if (lif == null && m_lisSavedView.Count >= 10)
            {
                lif = m_lisSavedView[m_lisSavedView.Count- 1];
                m_lisSavedView.RemoveAt(m_lisSavedView.Count - 1);
            }

            // A reused row keeps its cached label, so Init only changes its text and stored
            // credentials.
            if (lif != null)
            {
                lif.Init(1, username, password);
            }
            else
            {
                lif = new LoginInfo();

                GameObject go = Instantiate(name_lab.gameObject) as GameObject;
                go.transform.parent = name_lab.gameObject.transform.parent;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                lif.goView = go;
                lif.Init(1, username, password);

                AddClick(go);
            }

            m_lisSavedView.Insert(0, lif);

            select_bg_spr.height = m_lisSavedView.Count * 32 + 7;
            uint i1 = 1;
            // The rows are renamed 1, 2, 3… in list order, because the sorted grid orders children
            // by name.
            foreach (LoginInfo lif1 in m_lisSavedView)
            {
                lif1.goView.name = GetSortName(i1);
                i1++;
            }

            // With sorting on, the grid follows the new names, so the front entry is drawn first.
            select_grid.repositionNow = true;
            select_grid.sorted = true;

            //调整完排序之后存储记录
            string strSave = string.Empty;
            // Entries are joined with commas and no trailing comma, the format Start splits back
            // apart.
            for (int i = 0; i < m_lisSavedView.Count; i++)
            {
                if (i == m_lisSavedView.Count - 1)
                {
                    strSave = strSave + m_lisSavedView[i].username + ":" + m_lisSavedView[i].password;
                }
                else
                {
                    strSave = strSave + m_lisSavedView[i].username + ":" + m_lisSavedView[i].password + ",";
                }
            }

            PlayerPrefs.SetString(SAVED_LOGININFO, strSave);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 1 to 9 map to digits and 10 to 35 to letters, so 10 gives "a" and 12 gives "c"; digits
        /// sort before letters, which keeps row ten last. Values of 36 or more give an empty
        /// string.
        /// </summary>
        private string GetSortName(uint value)
        {
            if (value < 10)
            {
                return value.ToString();
            }
            else if (value < 36)
            {
                return ((char)('a' + (value - 10))).ToString();
            }

            return string.Empty;
        }

        public void InitLoginPanel()
        {
            ID.value = BY_GlobalData.g_szUserName;
            password.value = BY_GlobalData.g_szPassword;
        }

        protected override void OnClick(GameObject go)
        {
            if (go == login_btn.gameObject)
            {
                // Both fields need at least four characters, so "abc" only shows a tip and sends
                // nothing.
                if (ID.value.Length < 4 || password.value.Length < 4)
                {
                    BY_TipsPanel.Instance.DisplaySubTips("请输入正确的用户名和密码");
                    return;
                }

                Debug.LogError("Login username:" + ID.value);
                BY_JalberoLobbyCmd.Login(ID.value, password.value);
            }
            else if (go == close_btn.gameObject)					//关闭登录按钮
            {
                SetVisible(false);
            }
            else if (go == select_btn.gameObject)					//下拉按钮
            {
                // Toggles the saved-account dropdown.
                if (!select_bg_spr.gameObject.activeSelf)
                {
                    select_bg_spr.gameObject.SetActive(true);
                }
                else
                {
                    select_bg_spr.gameObject.SetActive(false);
                }
            }
            else if (go == eye_btn.gameObject)                  //眼睛按钮
            {
                if (password.inputType == UIInput.InputType.Password)
                {
                    password.inputType = UIInput.InputType.Standard;
                }
                else
                {
                    password.inputType = UIInput.InputType.Password;
                }

                // Redraws the label so the switched input type shows at once.
                password.UpdateLabel();
            }
            else
            {
                // A click on a saved row fills both fields and closes the dropdown; any other
                // click, such as on the mask, only closes the dropdown if it is open.
                foreach (LoginInfo lif in m_lisSavedView)
                {
                    if (go == lif.goView)
                    {
                        ID.value = lif.username;
                        password.value = lif.password;
                        select_bg_spr.gameObject.SetActive(false);
                        return;
                    }
                }

                if (select_bg_spr.gameObject.activeSelf)
                {
                    select_bg_spr.gameObject.SetActive(false);
                }
            }
        }
    }

    public class LoginInfo
    {
        public int index;
        public string username;
        public string password;
        public GameObject goView;
        public UILabel username_lab;

        /// <summary>
        /// goView must be set before the first call; its UILabel is looked up once and cached for
        /// later calls on the same row.
        /// </summary>
        public void Init(int index, string name, string pass)
        {
            this.index = index;
            this.username = name;
            this.password = pass;
            if (username_lab == null)
            {
                username_lab = goView.GetComponent<UILabel>();
            }

            username_lab.text = name;
        }

        /// <summary>
        /// Clears the stored credentials and destroys the row's view object.
        /// </summary>
        public void Destory()
        {
            index = -1;
            username = string.Empty;
            password = string.Empty;
            username_lab = null;
            Object.Destroy(goView);
        }
    }
}
