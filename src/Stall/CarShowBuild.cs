using GameFramework;
using UnityEngine;
using Proj_CarFactory.UI.MainMenu;

namespace Proj_CarFactory.Stall
{
    public class CarShowBuild : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// 实现鼠标按下事件;
        /// </summary>
        private void OnMouseDown()
        {
            // Clicking the showroom opens AutoShowUI.
            GameFrameEntry.GetModule<UIModule>().Show<AutoShowUI>();
        }
    }
}
