using UnityEngine;
using UnityEngine.UI;

namespace GameFramework
{
    /// <summary>
    /// Sits on a Text node and shows the text of Key when Key is set or the node is enabled while still empty (text
    /// the code wrote first, often formatted from Key, stays).
    /// </summary>
    public class UILangText : MonoBehaviour
    {
        [SerializeField]
        private string m_Key;

        public string Key
        {
            get { return m_Key; }
            set
            {
                m_Key = value;
                if (isActiveAndEnabled)
                {
                    Refresh();
                }
            }
        }

        private void OnEnable()
        {
            if (string.IsNullOrEmpty(GetComponent<Text>().text))
            {
                Refresh();
            }
        }

        private void Refresh()
        {
            GetComponent<Text>().text = GameFrameEntry.GetModule<LangModule>().Get(m_Key);
        }
    }
}
