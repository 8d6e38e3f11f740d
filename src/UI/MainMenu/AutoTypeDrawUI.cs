/*
 * Drives a window with two tabs. One tab shows three box tiers: counts, prices, cooldown
 * countdowns and open/buy buttons, all read from BoxManager. The other tab lists car types for the
 * stall picked in a row of toggles. Awake wires the clicks, builds the toggle-to-stall map from
 * contentATDType's children, starts the box effects, subscribes to dispatcher messages and then
 * fills the widgets, and each message handler re-reads BoxManager. `page` and `lastToggleIndex`
 * record which tab and stall are showing so repeat clicks are skipped, while `widgetDic` holds
 * spawned list widgets so they can be destroyed. Dispose closes the effects, unsubscribes and
 * removes the hint events that Awake registered.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GameFramework;
using UnityEngine.UI;
using System.Threading.Tasks;
using Proj_CarFactory.Box;
using Proj_CarFactory.CarType;
using Proj_CarFactory.HintPoint;
using Proj_CarFactory.Player;

namespace Proj_CarFactory.UI.MainMenu
{
	/// <summary>
	/// The constructor only sets node and animation options; all widget setup waits for Awake,
	/// which reads the fields assigned in InitializeComponent.
	/// </summary>
	public class AutoTypeDrawUI : BaseUI
	{
		public AutoTypeDrawUI()
		{
			UINode = EUINode.UIWindow;
			OpenAnim = EUIAnim.None;
			CloseAnim = EUIAnim.None;
		}

		/// <summary>
		/// Stall id whose list is currently built. 999 marks "none", so the next stall toggle
		/// turned on rebuilds its list; PaperToggleClick resets it to this value.
		/// </summary>
		private int lastToggleIndex = 999;
		private BoxManager boxMgr;

		/// <summary>
		/// Per stall id, the spawned list widgets mapped to their car type data. An entry is
		/// removed whenever its widgets are destroyed, so a stale key never points at destroyed
		/// objects.
		/// </summary>
		private Dictionary<int, Dictionary<ATDFiledItem, CarTypeItemData>> widgetDic = null;
		/// <summary>
		/// Maps each child Toggle of contentATDType to its 1-based stall id; the code treats
		/// First() as the default stall toggle.
		/// </summary>
		private Dictionary<Toggle, int> ToggleStallIdMap = null;

		/// <summary>
		/// Handles returned by EffectModule.Show; UnInitEffect treats 0 as "no effect to close".
		/// </summary>
		private int effect_Box1_Num = 0;
		private int effect_Box2_Num = 0;
		private int effect_Box3_Num = 0;
		/// <summary>
		/// Language keys resolved through LangModule for the open-button labels.
		/// </summary>
		private string openTenBox = "CF.AutoTypeDraw.OpenTen";
		private string openOneBox = "CF.AutoTypeDraw.OpenOne";

		private GameObject objAutoTypeDrawArea;
		private Toggle toggleATDAward;
		private Text textATDAwardMask;
		private Toggle toggleATD;
		private Text textATDMask;
		private GameObject objATDProjectArea;
		private GameObject objATDAwardArea;
		private GameObject ATDAwardItem1;
		private Text textATDAwardNumber1;
		private Text textATDAwardPayTimeDown1;
		private Button btnATDAwardPay1;
		private Text textATDAwardPayValue1;
		private GameObject ATDAwardItem2;
		private Text textATDAwardNumber2;
		private Text textATDAwardPayTimeDown2;
		private Button btnATDAwardPay2;
		private Text textATDAwardPayValue2;
		private GameObject ATDAwardItem3;
		private Text textATDAwardNumber3;
		private Text textATDAwardPayTimeDown3;
		private Button btnATDAwardPay3;
		private Text textATDAwardPayValue3;
		private Button btnOpen1;
		private Button btnOpen2;
		private Button btnOpen3;
		private GameObject imgATDAwardNumberBg;
		private GameObject imgATDAwardNumberBg2;
		private GameObject imgATDAwardNumberBg3;
		private Button btnAutoTypeDrawBack;
		private GameObject objATDFiledArea;
		private Toggle toggleType1;
		private Toggle toggleType2;
		private Toggle toggleType3;
		private Toggle toggleType4;
		private Toggle toggleType5;
		private Toggle toggleType6;
		private Toggle toggleType7;
		private Toggle toggleType8;
		private Toggle toggleType9;
		private GameObject contentATDFiled;
		private GameObject ATDFiledItem;
		private Text textCollectInfo;
		private GameObject contentATDType;
		private Text openTxt1;
		private Text openTxt2;
		private Text openTxt3;
		private GameObject objBox1;
		private GameObject objBox2;
		private GameObject objBox3;

		protected override void Awake()
		{
			UIAudioManager.Instance.Play (AudioCompositeType.Parallel, 2001);

			btnOpen1.AddClick (BtnOpen1);
			btnOpen2.AddClick (BtnOpen2);
			btnOpen3.AddClick (BtnOpen3);
			btnATDAwardPay1.AddClick (BtnPay1);
			btnATDAwardPay2.AddClick (BtnPay2);
			btnATDAwardPay3.AddClick (BtnPay3);
			btnAutoTypeDrawBack.AddClick (Back);

			widgetDic = new Dictionary<int, Dictionary<ATDFiledItem, CarTypeItemData>> ();
			ToggleStallIdMap = new Dictionary<Toggle, int> ();

			// Dispose removes hint events by the same ids used here and below, so the ids in both
			// places must stay in step.
			toggleATD.gameObject.AttachHintEvent (0);

			// j runs from 1 to childCount, and child j-1 gets stall id j; for example, 9 children
			// get ids 1 through 9, and the same j is used as its hint id.
			for (int i = contentATDType.transform.childCount, j = 1; j < i + 1; j++) {
				Toggle toggle = contentATDType.transform.GetChild (j - 1).GetComponent<Toggle> ();
				toggle.AddChange (PaperPageToggleClick);

				ToggleStallIdMap.Add (toggle, j);
				toggle.gameObject.AttachHintEvent (j);
			}

			// Every refresh method and dispatcher handler reads boxMgr, so it is fetched before
			// InitEffect, AddEventListener and InitWidget run.
			boxMgr = DataManagerPool.Instance.GetModel<BoxManager> ();
			btnOpen1.gameObject.AttachHintEvent (1);
			btnOpen2.gameObject.AttachHintEvent (1);
			btnOpen3.gameObject.AttachHintEvent (1);

			InitEffect ();
			AddEventListener ();
			InitWidget ();
		}

		void AddEventListener()
		{
			MsgDispatcher.AddEventListener("SilverCD", SilverCD);
			MsgDispatcher.AddEventListener("GoldCD", GoldCD);

			MsgDispatcher.AddEventListener("RefreshCu", RefreshCu);
			MsgDispatcher.AddEventListener("RefreshSilver", RefreshSilver);
			MsgDispatcher.AddEventListener("RefreshGold", RefreshGold);
			MsgDispatcher.AddEventListener("RefreshMoney", RefreshMoney);
			MsgDispatcher.AddEventListener("RefreshStone", RefreshStone);
		}

		void RemoveEventListener()
		{
			MsgDispatcher.RemoveEventListener("SilverCD", SilverCD);
			MsgDispatcher.RemoveEventListener("GoldCD", GoldCD);

			MsgDispatcher.RemoveEventListener("RefreshCu", RefreshCu);
			MsgDispatcher.RemoveEventListener("RefreshSilver", RefreshSilver);
			MsgDispatcher.RemoveEventListener("RefreshGold", RefreshGold);
			MsgDispatcher.RemoveEventListener("RefreshMoney", RefreshMoney);
			MsgDispatcher.RemoveEventListener("RefreshStone", RefreshStone);
		}

		void InitWidget()
		{
			// For each tier the buy button shows when the count is 0 or less and the open button
			// when it is above 0, so exactly one of each pair is active.
			btnATDAwardPay1.gameObject.SetActive(boxMgr.CuCount <= 0);
			btnOpen1.gameObject.SetActive(boxMgr.CuCount > 0);
			btnATDAwardPay2.gameObject.SetActive(boxMgr.SilverCount <= 0);
			btnOpen2.gameObject.SetActive(boxMgr.SilverCount > 0);
			btnATDAwardPay3.gameObject.SetActive(boxMgr.GoldCount <= 0);
			btnOpen3.gameObject.SetActive(boxMgr.GoldCount > 0);

			// Only the first tier's price goes through BigToString; the other two use plain
			// ToString.
			textATDAwardPayValue1.text = boxMgr.GetCuPrice().BigToString();
			textATDAwardPayValue2.text = boxMgr.GetSilverPrice().ToString();
			textATDAwardPayValue3.text = boxMgr.GetGoldPrice().ToString();

			// Counts above 99 are capped for display: 150 shows "99+", while 99 shows "99".
			textATDAwardNumber1.text = boxMgr.CuCount > 99 ? "99+" : boxMgr.CuCount.ToString();
			textATDAwardNumber2.text = boxMgr.SilverCount > 99 ? "99+" : boxMgr.SilverCount.ToString();
			textATDAwardNumber3.text = boxMgr.GoldCount > 99 ? "99+" : boxMgr.GoldCount.ToString();

			// These two tab toggles pass only the bool to their handlers, unlike the stall toggles
			// wired with AddChange.
			toggleATDAward.onValueChanged.AddListener (BoxToggleClick);
			toggleATD.onValueChanged.AddListener (PaperToggleClick);

			// Tiers 2 and 3 show a countdown only while they have no boxes; tier 1 never gets its
			// countdown text set.
			textATDAwardPayTimeDown2.text = boxMgr.SilverCD;
			textATDAwardPayTimeDown2.gameObject.SetActive(boxMgr.SilverCount <= 0);

			textATDAwardPayTimeDown3.text = boxMgr.GoldCD;
			textATDAwardPayTimeDown3.gameObject.SetActive(boxMgr.GoldCount <= 0);

			imgATDAwardNumberBg.SetActive(boxMgr.CuCount > 0);
			imgATDAwardNumberBg2.SetActive(boxMgr.SilverCount > 0);
			imgATDAwardNumberBg3.SetActive(boxMgr.GoldCount > 0);

			RefreshOpenText1 ();
			RefreshOpenText2 ();
			RefreshOpenText3 ();

			// The money handlers ignore their argument, so they are called directly with null to
			// set the pay buttons' affordability before any message arrives.
			RefreshMoney (null);
			RefreshStone (null);

			ShowCollectProgress ();
		}

		public override void Refresh()
		{

		}

		/// <summary>
		/// 1 means the box tab is showing and 2 the car type list tab; starting at 1 makes the
		/// first BoxToggleClick return early.
		/// </summary>
		private int page = 1;

		void InitEffect()
		{
			//在Box1上面显示打开Box1动画
			this.effect_Box1_Num = GameFrameEntry.GetModule<EffectModule> ().Show (3001, Vector3.zero, Vector3.zero, this.objBox1.transform);
			//在Box2上面显示打开Box2动画
			this.effect_Box2_Num = GameFrameEntry.GetModule<EffectModule> ().Show (3002, Vector3.zero, Vector3.zero, this.objBox2.transform);
			//在Box3上面显示打开Box3动画
			this.effect_Box3_Num = GameFrameEntry.GetModule<EffectModule> ().Show (3003, Vector3.zero, Vector3.zero, this.objBox3.transform);
		}

		void UnInitEffect()
		{
			if (this.effect_Box1_Num != 0) {
				GameFrameEntry.GetModule<EffectModule> ().Close (effect_Box1_Num);
			}

			if (this.effect_Box2_Num != 0) {
				GameFrameEntry.GetModule<EffectModule> ().Close (effect_Box2_Num);
			}

			if (this.effect_Box3_Num != 0) {
				GameFrameEntry.GetModule<EffectModule> ().Close (effect_Box3_Num);
			}
		}

		/// <summary>
		/// Called with the new toggle state. When a stall toggle turns off, its widgets are
		/// destroyed and its key dropped. When it turns on, the list is rebuilt unless that stall
		/// is already shown; the rebuild clears newPaper on each car type, sends NewCarTypePaper
		/// with the stall's first car type, records the stall and refreshes the progress text.
		/// </summary>
		void PaperPageToggleClick(bool show, Toggle toggle)
		{
			int id = ToggleStallIdMap [toggle];

			if (!show) {
				if (this.widgetDic.ContainsKey (id)) {
					foreach (var item in this.widgetDic[id]) {
						Destroy (item.Key.gameObject);
					}
					this.widgetDic.Remove (id);
				}
			} else {
				if (this.lastToggleIndex == id)
				{
					return;
				}
					
				UIAudioManager.Instance.Play (AudioCompositeType.Parallel, 2004);

				if (this.widgetDic.ContainsKey(id)) {
					foreach (var item in widgetDic[id]) {
						Destroy (item.Key.gameObject);
					}
				}
				// Dictionary.Remove returns false for an absent key, so after this unconditional
				// call the following Add cannot throw on a duplicate key.
				this.widgetDic.Remove (id);
				this.widgetDic.Add (id, new Dictionary<ATDFiledItem, CarTypeItemData> ());

				// Widgets are created in the order of the stall's car type dictionary and parented
				// under contentATDFiled.
				foreach (var carType in DataManagerPool.Instance.GetModel<CarTypeManager> ().GetCarTypeDicByStallId (id).Values) {
					ATDFiledItem atdFiledItem = new ATDFiledItem ();
					atdFiledItem.Instantiate (this.ATDFiledItem, contentATDFiled.transform);
					atdFiledItem.SetData (carType);
					atdFiledItem.Refresh ();
					this.widgetDic [id].Add (atdFiledItem, carType);
					if (show) {
						carType.newPaper = false;
					}
				}

				// The stall must hold at least one car type, because First() on an empty
				// dictionary throws InvalidOperationException.
				var firstCarType = DataManagerPool.Instance.GetModel<CarTypeManager> ().GetCarTypeDicByStallId(id).First().Value;
				MsgDispatcher.SendMessageGetKey("NewCarTypePaper", firstCarType);
				this.lastToggleIndex = id;
				this.ShowCollectProgress ();

			}
		}

		/// <summary>
		/// Counts every car type across all stalls and treats qualityId above -1 as collected; for
		/// example, 3 of 10 gives "3/10", which fills the format string behind the UILangText key.
		/// </summary>
		void ShowCollectProgress()
		{
			int total = 0;
			int current = 0;

			foreach (var stallCarTypes in DataManagerPool.Instance.GetModel<CarTypeManager> ().GetCarTypeDic().Values) {
				foreach (var carType in stallCarTypes.Values) {
					if (carType.qualityId > -1) {
						current++;
					}
					total++;
				}
			}

			this.textCollectInfo.text = GameFrameEntry.GetModule<LangModule> ().GetFormat (textCollectInfo.GetComponent<UILangText>().Key, current.ToString() + "/" + total.ToString ());
		}

		/// <summary>
		/// Leaving the list tab destroys the widgets of the first widgetDic entry and turns on the
		/// first stall toggle. The inactive tab's mask text is shown, and this handler returns
		/// early if the box tab is already active.
		/// </summary>
		void BoxToggleClick(bool show)
		{
			if (this.page == 1) {
				return;
			}

			UIAudioManager.Instance.Play (AudioCompositeType.Parallel, 2004);

			this.page = 1;
			foreach (var item in this.widgetDic.First().Value) {
				Destroy (item.Key.gameObject);
			}
			this.widgetDic.Remove (this.widgetDic.First().Key);

			// Leaves the first stall selected, so that PaperToggleClick later finds it on and
			// rebuilds that stall directly.
			ToggleStallIdMap.First().Key.isOn = true;

			this.objATDAwardArea.SetActive (show);
			this.objATDFiledArea.SetActive (!show);
			this.textATDAwardMask.gameObject.SetActive (false);
			this.textATDMask.gameObject.SetActive (true);
		}

		void PaperToggleClick(bool show)
		{
			// This reset happens before the page check, so the same stall list is rebuilt when
			// this tab is entered again.
			this.lastToggleIndex = 999;

			if (this.page == 2)
			{
				return;
			}
			this.page = 2;

			if (show) {
				// If the first toggle is already on, setting isOn would raise no change event, so
				// the handler is called directly; otherwise setting isOn triggers it through the
				// listener.
				if (ToggleStallIdMap.First().Key.isOn) {
					this.PaperPageToggleClick (true,ToggleStallIdMap.First().Key);
				} else {
					ToggleStallIdMap.First().Key.isOn = true;
				}
			}

			this.objATDAwardArea.SetActive (!show);
			this.objATDFiledArea.SetActive (show);
			this.textATDAwardMask.gameObject.SetActive (true);
			this.textATDMask.gameObject.SetActive (false);
		}

		/// <summary>
		/// Countdown handlers only copy the current cooldown string; visibility is handled by
		/// RefreshSilver and RefreshGold.
		/// </summary>
		void SilverCD(object[] arg)
		{
			textATDAwardPayTimeDown2.text = boxMgr.SilverCD;
		}

		void GoldCD(object[] arg)
		{
			textATDAwardPayTimeDown3.text = boxMgr.GoldCD;
		}

		/// <summary>
		/// Repeats InitWidget's tier-1 logic and also rechecks affordability: tier 1 is checked
		/// against Gold with the price in the second argument, while tiers 2 and 3 check Diamond
		/// with the price in the third.
		/// </summary>
		void RefreshCu(object[] arg)
		{
			textATDAwardNumber1.text = boxMgr.CuCount > 99 ? "99+" : boxMgr.CuCount.ToString();
			btnATDAwardPay1.gameObject.SetActive(boxMgr.CuCount <= 0);
			btnOpen1.gameObject.SetActive(boxMgr.CuCount > 0);
			RefreshOpenText1 ();
			imgATDAwardNumberBg.SetActive (boxMgr.CuCount > 0);
			textATDAwardPayValue1.text = boxMgr.GetCuPrice().BigToString();

			this.btnATDAwardPay1.interactable = ControlBase<PlayerControl>.I.CheckVirtualCurrency (VirtualCurrency.Gold, this.boxMgr.GetCuPrice (), 0);
			this.btnATDAwardPay1.SetGray (!this.btnATDAwardPay1.interactable);
		}

		void RefreshSilver(object[] arg)
		{
			textATDAwardNumber2.text = boxMgr.SilverCount > 99 ? "99+" : boxMgr.SilverCount.ToString();
			textATDAwardPayTimeDown2.gameObject.SetActive(boxMgr.SilverCount <= 0);
			textATDAwardPayTimeDown2.text = boxMgr.SilverCD;
			btnATDAwardPay2.gameObject.SetActive(boxMgr.SilverCount <= 0);
			btnOpen2.gameObject.SetActive(boxMgr.SilverCount > 0);
			RefreshOpenText2 ();
			imgATDAwardNumberBg2.SetActive (boxMgr.SilverCount > 0);

			this.btnATDAwardPay2.interactable = ControlBase<PlayerControl>.I.CheckVirtualCurrency (VirtualCurrency.Diamond, 0, this.boxMgr.GetSilverPrice (), false);
			this.btnATDAwardPay2.SetGray (!this.btnATDAwardPay2.interactable);
		}

		void RefreshGold(object[] arg)
		{
			textATDAwardNumber3.text = boxMgr.GoldCount > 99 ? "99+" : boxMgr.GoldCount.ToString();
			textATDAwardPayTimeDown3.gameObject.SetActive(boxMgr.GoldCount <= 0);
			textATDAwardPayTimeDown3.text = boxMgr.GoldCD;
			btnATDAwardPay3.gameObject.SetActive(boxMgr.GoldCount <= 0);
			btnOpen3.gameObject.SetActive(boxMgr.GoldCount > 0);
			RefreshOpenText3 ();
			imgATDAwardNumberBg3.SetActive (boxMgr.GoldCount > 0);

			this.btnATDAwardPay3.interactable = ControlBase<PlayerControl>.I.CheckVirtualCurrency (VirtualCurrency.Diamond, 0, this.boxMgr.GetGoldPrice (), false);
			this.btnATDAwardPay3.SetGray (!this.btnATDAwardPay3.interactable);
		}

		/// <summary>
		/// Only the tier-1 pay button depends on this currency; the button is greyed whenever it is
		/// not interactable.
		/// </summary>
		async void RefreshMoney(object[] arg)
		{
			//刷新金币的购买按钮
			//查询用户金币数是否足够购买，如果足够变为可以交互，如果不够变为不可以交互
			this.btnATDAwardPay1.interactable = ControlBase<PlayerControl>.I.CheckVirtualCurrency (VirtualCurrency.Gold, this.boxMgr.GetCuPrice (), 0);
			this.btnATDAwardPay1.SetGray (!this.btnATDAwardPay1.interactable);
		}

		/// <summary>
		/// Both tier 2 and tier 3 are priced in Diamond, so one stone message refreshes both pay
		/// buttons.
		/// </summary>
		async void RefreshStone(object[] arg)
		{
			//刷新钻石的购买按钮
			//查询用户钻石数是否足够购买，如果足够变为可以交互，如果不够变为不可以交互
			this.btnATDAwardPay2.interactable = ControlBase<PlayerControl>.I.CheckVirtualCurrency (VirtualCurrency.Diamond, 0, this.boxMgr.GetSilverPrice (), false);
			this.btnATDAwardPay2.SetGray (!this.btnATDAwardPay2.interactable);

			this.btnATDAwardPay3.interactable = ControlBase<PlayerControl>.I.CheckVirtualCurrency (VirtualCurrency.Diamond, 0, this.boxMgr.GetGoldPrice (), false);
			this.btnATDAwardPay3.SetGray (!this.btnATDAwardPay3.interactable);
		}

		/// <summary>
		/// The label switches to "open ten" at 10 boxes, the same threshold BtnOpen1 uses, so the
		/// label and the action must change together.
		/// </summary>
		void RefreshOpenText1()
		{
			if (this.boxMgr.CuCount >= 10)
			{
				this.openTxt1.text = GameFrameEntry.GetModule<LangModule> ().Get (openTenBox);
			} else {
				this.openTxt1.text = GameFrameEntry.GetModule<LangModule> ().Get (openOneBox);
			}
		}

		void RefreshOpenText2()
		{
            if (this.boxMgr.SilverCount >= 10)
            {
                openTxt2.text = GameFrameEntry.GetModule<LangModule>().Get(openTenBox);
            }
            else
            {
                openTxt2.text = GameFrameEntry.GetModule<LangModule>().Get(openOneBox);
            }
        }

		void RefreshOpenText3()
		{
            if (boxMgr.GoldCount >= 10)
            {
                openTxt3.text = GameFrameEntry.GetModule<LangModule>().Get(openTenBox);
            }
            else
            {
                openTxt3.text = GameFrameEntry.GetModule<LangModule>().Get(openOneBox);
            }
        }

		#region buttonclick
		/// <summary>
		/// The feedback effect's handle is not kept, unlike those started in InitEffect. With 10 or
		/// more boxes, 10 are used in one call: 12 boxes use 10 and leave 2, while 9 use one.
		/// </summary>
		void BtnOpen1()
		{
			//创建一个一次性的自销毁的UI动画。用于表示用户点击后的一个反馈
			GameFrameEntry.GetModule<EffectModule> ().Show (8002, Vector3.zero, btnOpen1.gameObject.transform);

			if (boxMgr.CuCount >= 10)
			{
				ControlBase<ItemsControl>.I.UseItem (4001, 10);
			} else {
				ControlBase<ItemsControl>.I.UseItem (4001);
			}
		}

		void BtnOpen2()
		{
            //创建一个一次性的自销毁的UI动画。用于表示用户点击后的一个反馈
            GameFrameEntry.GetModule<EffectModule>().Show(8002, Vector3.zero, btnOpen2.gameObject.transform);

            if (boxMgr.SilverCount >= 10)
			{
				ControlBase<ItemsControl>.I.UseItem(5001, 10);
			}
            else
            {
                ControlBase<ItemsControl>.I.UseItem(5001);
            }
        }

		void BtnOpen3()
		{
            //创建一个一次性的自销毁的UI动画。用于表示用户点击后的一个反馈
            GameFrameEntry.GetModule<EffectModule>().Show(8002, Vector3.zero, btnOpen3.gameObject.transform);

            if (boxMgr.GoldCount >= 10)
			{
				ControlBase<ItemsControl>.I.UseItem(6001, 10);
			}
            else
            {
                ControlBase<ItemsControl>.I.UseItem(6001);
            }
        }

		/// <summary>
		/// Buys one box of the tier's item id and then uses that same id at once. The button is
		/// visible only when the count is 0 or less, and it is made non-interactable when the
		/// player cannot afford it.
		/// </summary>
		void BtnPay1()
		{
            //创建一个一次性的自销毁的UI动画。用于表示用户点击后的一个反馈
            GameFrameEntry.GetModule<EffectModule>().Show(8002, Vector3.zero, btnATDAwardPay1.gameObject.transform);

            ControlBase<ItemsControl>.I.BuyItem(4001);

            //购买后直接打开箱子
            ControlBase<ItemsControl>.I.UseItem(4001);
        }

		void BtnPay2()
		{
            //创建一个一次性的自销毁的UI动画。用于表示用户点击后的一个反馈
            GameFrameEntry.GetModule<EffectModule>().Show(8002, Vector3.zero, btnATDAwardPay2.gameObject.transform);

            ControlBase<ItemsControl>.I.BuyItem(5001);

            //购买后直接打开箱子
            ControlBase<ItemsControl>.I.UseItem(5001);
        }

		void BtnPay3()
		{
            //创建一个一次性的自销毁的UI动画。用于表示用户点击后的一个反馈
            GameFrameEntry.GetModule<EffectModule>().Show(8002, Vector3.zero, btnATDAwardPay3.gameObject.transform);

            ControlBase<ItemsControl>.I.BuyItem(6001);

            //购买后直接打开箱子
            ControlBase<ItemsControl>.I.UseItem(6001);
        }

		/// <summary>
		/// Plays the close sound before closing, while the window still exists.
		/// </summary>
		void Back()
		{
			UIAudioManager.Instance.Play (AudioCompositeType.Parallel, 2005);

			this.CloseSelf ();
		}
		#endregion
		/// <summary>
		/// Reads childCount again when removing the stall hint events, so the toggle children must
		/// match those present in Awake for every id to be removed.
		/// </summary>
		public override void Dispose ()
		{
			this.UnInitEffect ();
			RemoveEventListener();
			btnOpen1.gameObject.RemoveHintEvent (1);
			btnOpen2.gameObject.RemoveHintEvent (1);
			btnOpen3.gameObject.RemoveHintEvent (1);
			var toggleCount = contentATDType.transform.childCount;
			toggleATD.gameObject.RemoveHintEvent (0);
			for (int i = 1; i < toggleCount + 1; i++) {
				contentATDType.transform.GetChild (i - 1).GetComponent<Toggle> ().gameObject.RemoveHintEvent (i);
			}
		}

		/// <summary>
		/// Looks up each child widget by name, so these strings must match the names of the
		/// window's child objects; Awake dereferences most of these fields.
		/// </summary>
		protected override void InitializeComponent()
		{
			objAutoTypeDrawArea = Get("objAutoTypeDrawArea");
			toggleATDAward = this.Get<Toggle>("toggleATDAward");
			textATDAwardMask = this.Get<Text>("textATDAwardMask");
			toggleATD = this.Get<Toggle>("toggleATD");
			textATDMask = this.Get<Text>("textATDMask");
			objATDProjectArea = Get("objATDProjectArea");
			objATDAwardArea = Get("objATDAwardArea");
			ATDAwardItem1 = Get("ATDAwardItem1");
			textATDAwardNumber1 = this.Get<Text>("textATDAwardNumber1");
			textATDAwardPayTimeDown1 = this.Get<Text>("textATDAwardPayTimeDown1");
			btnATDAwardPay1 = this.Get<Button>("btnATDAwardPay1");
			textATDAwardPayValue1 = this.Get<Text>("textATDAwardPayValue1");
			ATDAwardItem2 = Get("ATDAwardItem2");
			textATDAwardNumber2 = this.Get<Text>("textATDAwardNumber2");
			textATDAwardPayTimeDown2 = this.Get<Text>("textATDAwardPayTimeDown2");
			btnATDAwardPay2 = this.Get<Button>("btnATDAwardPay2");
			textATDAwardPayValue2 = this.Get<Text>("textATDAwardPayValue2");
			ATDAwardItem3 = Get("ATDAwardItem3");
			textATDAwardNumber3 = this.Get<Text>("textATDAwardNumber3");
			textATDAwardPayTimeDown3 = this.Get<Text>("textATDAwardPayTimeDown3");
			btnATDAwardPay3 = this.Get<Button>("btnATDAwardPay3");
			textATDAwardPayValue3 = this.Get<Text>("textATDAwardPayValue3");
			btnOpen1 = this.Get<Button>("btnOpen1");
			btnOpen2 = this.Get<Button>("btnOpen2");
			btnOpen3 = this.Get<Button>("btnOpen3");
			imgATDAwardNumberBg = Get("imgATDAwardNumberBg");
			imgATDAwardNumberBg2 = Get("imgATDAwardNumberBg2");
			imgATDAwardNumberBg3 = Get("imgATDAwardNumberBg3");
			btnAutoTypeDrawBack = this.Get<Button>("btnAutoTypeDrawBack");
			objATDFiledArea = Get("objATDFiledArea");
			toggleType1 = this.Get<Toggle>("toggleType1");
			toggleType2 = this.Get<Toggle>("toggleType2");
			toggleType3 = this.Get<Toggle>("toggleType3");
			toggleType4 = this.Get<Toggle>("toggleType4");
			toggleType5 = this.Get<Toggle>("toggleType5");
			toggleType6 = this.Get<Toggle>("toggleType6");
			toggleType7 = this.Get<Toggle>("toggleType7");
			toggleType8 = this.Get<Toggle>("toggleType8");
			toggleType9 = this.Get<Toggle>("toggleType9");
			contentATDFiled = Get("contentATDFiled");
			this.ATDFiledItem = Get("ATDFiledItem");
			textCollectInfo = this.Get<Text>("textCollectInfo");
			contentATDType = Get("contentATDType");
			openTxt1 = this.Get<Text>("openTxt1");
			openTxt2 = this.Get<Text>("openTxt2");
			openTxt3 = this.Get<Text>("openTxt3");
			objBox1 = Get("objBox1");
			objBox2 = Get("objBox2");
			objBox3 = Get("objBox3");
		}
	}
}
