/*
 * Lets a guild member pick how many of four building resources to give toward another member's
 * assist request, then sends that choice to the server. SetData turns the request into one
 * Resource_Slider per resource and lists only those with a positive requested amount.
 * SetScrollItem binds each listed row. On a row, the text field and the slider update each other
 * through OnInputText and OnMoveSlider, and the plus and minus buttons move the amount by one
 * unit. OnClickAssist checks the stored entries against the player's inventory, reads the chosen
 * amounts back from the row text fields and sends the packet.
 */
using UnityEngine;
using System.Collections.Generic;
using PROTOCOL;

public class DLG_Guild_Assist_Give : Form
{
	private string DT_Image = "DT_Image";
	private string La_name = "La_name";
	private string La_NUM = "La_NUM";
	private string BT_Minus = "BT_Minus";
	private string BT_Plus = "BT_Plus";
	private string HS_Solnum = "HS_Solnum";
	private string BT_ResourceSet = "BT_ResourceSet";


	/// <summary>
	/// Per-resource state for one row. i32Resource is the amount the request asks for.
	/// i32ResourceCur is that amount capped by how many the player owns, and it is the full scale
	/// of the row's slider.
	/// </summary>
	public class Resource_Slider
	{
		public int i32ResourceUnique = 0;		// 재료 유니크
		public int i32ResourceCur = 0;			// 재료 수량
		public int i32Resource = 0;				// 재료 요구 수량
	}

	private UITextButton						_BT_Close;


	private BindScrollView					_NLB_ResourceGive;

	/// <summary>
	/// Item unique IDs of the four resources, filled in OnInitComponent. Index i matches slot i of
	/// the request's i32LeakResource array and of the outgoing packet's arrays.
	/// </summary>
	private int[]							_i32LeakResourceUnique = new int[4];

	/// <summary>
	/// Keyed by resource item unique ID. SetData fills it with all four entries, including ones
	/// with nothing requested, so OnClickAssist can look up every slot even though the scroll list
	/// holds only the requested ones.
	/// </summary>
	private Dictionary<int, Resource_Slider> _resource_slider_list = new Dictionary<int, Resource_Slider>();

	private UITextButton					_BT_OK;

	public override void OnInitComponent()
	{
		_BT_Close = GetControl<UITextButton>("BT_Close");

		_BT_Close.Click = OnClickClose;

		_BT_OK = GetControl<UITextButton>("BT_OK");
		_BT_OK.Click = OnClickAssist;

        _NLB_ResourceGive = dataBindContext.Get<BindScrollView>("NLB_ResourceGive");
        _NLB_ResourceGive.Init(container.depth, (int)UnityDefine.TsLayer.GUI);
        // SetScrollItem runs each time the list binds a data object to a row.
        _NLB_ResourceGive.OnChange += SetScrollItem;

		_i32LeakResourceUnique[0] = 600001;
		_i32LeakResourceUnique[1] = 600011;
		_i32LeakResourceUnique[2] = 600021;
		_i32LeakResourceUnique[3] = 600031;
	}

	public override void OnInitData()
	{

	}
	public override void OnShow()
	{
		_NLB_ResourceGive.depth = container.depth;
	}

	public override void OnHide()
	{

	}

	public override void OnEnter()
	{

	}

	public override void OnClose()
	{

	}


	public override void OnRefresh()
	{

	}

	private void OnClickClose(UITextButton obj)
	{
		Close();
	}

	/// <summary>
	/// Binds one row: sets the icon and name, wires plus and minus to this row, and starts the
	/// field and slider at the most the player can give. Example: a request for 50 with 30 owned
	/// gives i32ResourceCur 30 in SetData, so the field shows "30" and the slider sits at 30/30 =
	/// 1.
	/// </summary>
	void SetScrollItem(LoopBaseItem _item, object _data)
	{
		Resource_Slider sol = (Resource_Slider)_data;
		_item.clickData = _data;
		DataBindContext context = _item.dataContext;

		context.Get<UITexture>("DT_SolImage").mainTexture = Item_Total_Manager.Get_Instance().Get_Item_Texture2D((long)sol.i32ResourceUnique);
		context.Get<UILabel>("La_Solname").text = Item_Total_Manager.Get_Instance().GetItemNameByItemID((long)sol.i32ResourceUnique);

		UITextButton btn = _item.dataContext.Get<UITextButton>("BT_Plus");
		// The button keeps the row so the click handlers can get the row's index and its controls.
		btn.data = _item;
		btn.Click = OnClickPlus;

		UITextButton obtn = _item.dataContext.Get<UITextButton>("BT_Minus");
		obtn.data = _item;
		obtn.Click = OnClickMinus;

		// Capping by current stock again means a drop in inventory since SetData lowers the
		// starting amount shown.
		int i32MyResourceNum = Mathf.Min(sol.i32ResourceCur, Common_Item.GetItemNum(sol.i32ResourceUnique) );

		float fAssistPer = (float)i32MyResourceNum / (float)sol.i32ResourceCur;
		UIInput input = _item.dataContext.Get<UIInput>("Tf_SolNum");
		input.value = i32MyResourceNum.ToString();
		input.validation = UIInput.Validation.Integer;
		input.keyboardType = UIInput.KeyboardType.NumberPad;
		input.characterLimit = 0;

		EventDelegate _delegate = new EventDelegate(() =>
		                                            {
			int i32Val = 0;
			if (int.TryParse(input.value, out i32Val))
			{
				OnInputText(_item, sol, i32Val);
			}
		});

		// Slot 0 is overwritten when a handler already exists. Rebinding the same row then
		// replaces the earlier closure instead of stacking another one that would act on the
		// previously bound data.
		if (input.onChange.Count == 0)
		{
			input.onChange.Add(_delegate);
		}
		else
		{
			input.onChange[0] = _delegate;
		}

		EventDelegate _delegateCommit = new EventDelegate(() =>
		                                                  {
			int i32Val = 0;
			if (int.TryParse(input.value, out i32Val))
			{
				OnTextCommited(_item, sol, i32Val);
			}
		});
		
		if (input.onSubmit.Count == 0)
		{
			input.onSubmit.Add(_delegateCommit);
		}
		else
		{
			input.onSubmit[0] = _delegateCommit;
		}

		float fprecent = (float)i32MyResourceNum / (float)sol.i32ResourceCur;

		UISlider slider = _item.dataContext.Get<UISlider>("HS_Solnum");
		slider.value = fprecent;

		// The slider handler passes the current text value, so OnMoveSlider can skip rewriting
		// text that already matches and end the text-to-slider-to-text loop.
		EventDelegate _delegate2 = new EventDelegate(() =>
		                                             {
			int i32Val = 0;
			if (int.TryParse(input.value, out i32Val))
			{
				OnMoveSlider(_item, sol, i32Val);
			}
		});

		
		if (slider.onChange.Count == 0)
		{
			slider.onChange.Add(_delegate2);
		}
		else
		{
			slider.onChange[0] = _delegate2;
		}


		slider.onDragFinished = () =>
		{
			int i32Val = 0;
			if (int.TryParse(input.value, out i32Val))
			{
				clamp_slide_value(_item, sol, i32Val);
			}
		};
	}


	/// <summary>
	/// Rebuilds the rows for one request and keeps the request on the OK button for OnClickAssist.
	/// Both the list and the dictionary are cleared first, so calling SetData again does not make
	/// Dictionary.Add throw on an existing ID.
	/// </summary>
	public void SetData(Protocol.Plugin.Define.NEWGUILD_ASSIST_INFO data)
	{
		_BT_OK.data = data;

		_NLB_ResourceGive.Clear ();

		_resource_slider_list.Clear();

		
		UnityForms.NewListItem _tempItem = null;
		Protocol.Plugin.Define.NEWGUILD_ASSIST_INFO myInfo = new Protocol.Plugin.Define.NEWGUILD_ASSIST_INFO ();

		int LoopNum = 0;
		for ( int i=0; i<4; ++i )
		{
		    Resource_Slider rs = new Resource_Slider() ;
		   
		    rs.i32ResourceUnique = _i32LeakResourceUnique[i];
		    
		    rs.i32ResourceCur = Mathf.Min(data.i32LeakResource[i], Common_Item.GetItemNum(_i32LeakResourceUnique[i]));
		    rs.i32Resource = data.i32LeakResource[i];
			
			_resource_slider_list.Add(_i32LeakResourceUnique[i], rs);
		    
		    // Resources with nothing requested get no row. Example: requested amounts {0, 20, 0,
		    // 5} give two rows, so itemDatas indexes 0 and 1 hold slots 1 and 3, not slots 0 and
		    // 1.
		    if ( 0 < data.i32LeakResource[i] )
			
		    {
		        _NLB_ResourceGive.loopManager.itemDatas.Add(rs);
				LoopNum++;
		    }
		}

		_NLB_ResourceGive.Repostiion ();
	}

	/// <summary>
	/// Reads the row's text amount, lowers it by one and sets the slider to the new fraction of
	/// i32ResourceCur. The slider's change handler then writes the rounded count back into the
	/// field. Rows with nothing to give are ignored.
	/// </summary>
	private void OnClickMinus(UITextButton obj)
	{
		LoopBaseItem item = (LoopBaseItem)obj.data;
		int i32Index = item.index;
		
		Resource_Slider rs = (Resource_Slider)_NLB_ResourceGive.loopManager.itemDatas[i32Index];
		if (rs == null) return;

		if (0 >= rs.i32ResourceCur) return;
		
		string val = item.dataContext.Get<UIInput>("Tf_SolNum").text;
		int amount = 0;
		int.TryParse(val, out amount);

		amount -= 1;

		float precent = (float)amount / (float)rs.i32ResourceCur;
		UISlider slider = item.Get<UISlider>(HS_Solnum);

		if (slider != null) {
			slider.value = precent;
		}
	}

	/// <summary>
	/// Works like OnClickMinus but raises the amount by one and stops once the text already equals
	/// i32ResourceCur. Example: with cur 30, text "29" becomes 30 and the slider becomes 1.0, while
	/// text "30" does nothing.
	/// </summary>
	private void OnClickPlus(UITextButton _obj)
	{
		LoopBaseItem item = (LoopBaseItem)_obj.data;
		int i32Index = item.index;
		
		Resource_Slider rs = (Resource_Slider)_NLB_ResourceGive.loopManager.itemDatas[i32Index];
		if (rs == null) return;

		if (0 >= rs.i32ResourceCur) return;
		
		string val = item.dataContext.Get<UIInput>("Tf_SolNum").text;
		int amount = 0;
		int.TryParse(val, out amount);

		if(amount >= rs.i32ResourceCur)
			return;

		amount += 1;

		float precent = (float)amount / (float)rs.i32ResourceCur;
		UISlider slider = item.Get<UISlider>(HS_Solnum);

		if (slider != null) {
			slider.value = precent;
		}
	}
	
	/// <summary>
	/// Sets the slider to the owned amount over the requested amount, with the owned amount capped
	/// at the requested one, so the value is at most 1.
	/// </summary>
	private void OnClickResourceSet(UITextButton obj)
	{
		LoopBaseItem item = (LoopBaseItem)obj.data;
		
		if (null == item)	
		{
			return;
		}
		int i32Index = item.index;
		
		Resource_Slider rs = (Resource_Slider)_NLB_ResourceGive.loopManager.itemDatas[i32Index];
		if (rs == null) return;
		
		int myNum = Common_Item.GetItemNum(rs.i32ResourceUnique);
		if(myNum > rs.i32Resource)
			myNum = rs.i32Resource;

		float precent = (float)myNum / (float)rs.i32Resource;
		UISlider slider = item.Get<UISlider>(HS_Solnum);
		if (slider != null)
		{
			slider.value = precent;
		}
	}
	
	/// <summary>
	/// Converts the slider position to a whole count on the i32ResourceCur scale. It writes that
	/// count into the field only when it differs from val.
	/// </summary>
	private void OnMoveSlider(LoopBaseItem _item,Resource_Slider sol_info, int val )
	{
		UISlider slider = _item.Get<UISlider>(HS_Solnum);
		
		if (slider == null)
		{
			return;
		}

		Resource_Slider rs = (Resource_Slider)_NLB_ResourceGive.loopManager.itemDatas[_item.index];
		if (rs == null) return;

		
		// Example: cur 30 at slider 0.5 gives RoundToInt(15) = 15. If val is already 15, nothing
		// is written, so the input's change handler does not fire again.
		int sliderNum = Mathf.RoundToInt(rs.i32ResourceCur * slider.value);
		
		
		UIInput tf_SolNum = _item.dataContext.Get<UIInput>("Tf_SolNum");
		if (0 >= sliderNum)
		{
			tf_SolNum.characterLimit = 0;
			if(val != 0)
				tf_SolNum.value = "0";
		}
		else
		{
			if(val != sliderNum)
				tf_SolNum.value = sliderNum.ToString();
		}
	}

	private void clamp_slide_value(LoopBaseItem _item, Resource_Slider sol_info, float val )
	{
		UISlider slider = _item.Get<UISlider>(HS_Solnum);
		
		if (null == slider)
		{
			return;
		}

		List<LoopBaseItem> scrollLists = _NLB_ResourceGive.loopManager.itemScripts;
		
		LoopBaseItem item = scrollLists[_item.index];

		if (null == item)
		{
			return;
		}
		Resource_Slider rs = (Resource_Slider)_NLB_ResourceGive.loopManager.itemDatas[_item.index];
		if (rs == null) return;
		
		int i32MyResourceNum = Common_Item.GetItemNum(rs.i32ResourceUnique);

		float precent = 0f;

		if ( 0 < rs.i32ResourceCur)
		{
			precent = (float)i32MyResourceNum / (float)rs.i32ResourceCur;
		}
	}

	/// <summary>
	/// Moves the slider to the typed amount as a fraction of i32ResourceCur. Example: typing 10
	/// with cur 40 gives 0.25, and OnMoveSlider then finds 10 already in the field.
	/// </summary>
	private void OnInputText(LoopBaseItem _item, Resource_Slider _data , int _value)
	{
		int val = _value;
		
		
		Resource_Slider rs = (Resource_Slider)_NLB_ResourceGive.loopManager.itemDatas[_item.index];
				
		UISlider slider = _item.Get<UISlider>(HS_Solnum);
		if (slider != null)
		{
			slider.value = (float)val / (float)rs.i32ResourceCur;
		}
	}

	private void OnTextCommited(LoopBaseItem _item, Resource_Slider _data, int _value)
	{
		int val = _value;
		
		Resource_Slider rs = (Resource_Slider)_NLB_ResourceGive.loopManager.itemDatas[_item.index];
	}

	/// <summary>
	/// Sends the chosen amounts. It stops without a message if the content is switched off, no
	/// request is bound, or the player's guild ID is 0 or less. It also stops if none of the four
	/// resources was requested.
	/// </summary>
	private void OnClickAssist(UITextButton obj)
	{
		if(!NrTSingleton<ContentLimitManager>.Instance.CanUseContent(ContentLimitManager.eCONTENT_LIMIT_TYPE.eCONTENT_LIMIT_CUREASSIST_ONOFF))
		{
			return;	//컨텐츠 닫힘
		}
		
		if (null == obj)
		{
			return;
		}
		Protocol.Plugin.Define.NEWGUILD_ASSIST_INFO data = (Protocol.Plugin.Define.NEWGUILD_ASSIST_INFO)obj.data;
		if (data == null)
			return;



		if( 0 >= NrTSingleton<NewGuildManager>.Instance.GetGuildID() )
			return;
		
		//0개만 넣었다..
		if( 0 >= _resource_slider_list[_i32LeakResourceUnique[0]].i32Resource &&
		   	0 >= _resource_slider_list[_i32LeakResourceUnique[1]].i32Resource &&
		  	0 >= _resource_slider_list[_i32LeakResourceUnique[2]].i32Resource &&
		   	0 >= _resource_slider_list[_i32LeakResourceUnique[3]].i32Resource )
			return;

		// When the player can give none of the four resources, a system notice is shown instead of
		// sending.
		if( 0 >= _resource_slider_list[_i32LeakResourceUnique[0]].i32ResourceCur &&
		   	0 >= _resource_slider_list[_i32LeakResourceUnique[1]].i32ResourceCur &&
		  	0 >= _resource_slider_list[_i32LeakResourceUnique[2]].i32ResourceCur &&
		   	0 >= _resource_slider_list[_i32LeakResourceUnique[3]].i32ResourceCur )
		{
			Main_UI_SystemMessage.ADDMessage( NrTSingleton<TableText>.Instance.GetTextByNotify("332") );
			return;
		}

		
		//넣은 양이 내가 가지고있는 양보다 크다..
		bool _isEnough = true;
		
		// Inventory can change after SetData computed i32ResourceCur, so stock is checked again
		// here, and any shortfall stops the send.
		for( int i=0; i<4; ++i)
		{
			if( Common_Item.GetItemNum( _i32LeakResourceUnique[i] ) < _resource_slider_list[_i32LeakResourceUnique[i]].i32ResourceCur )
			{
				_isEnough = false;
				break;
			}
		}
		
		if( !_isEnough )
            return;

		PROTOCOL.GAME.GS_NEWGUILD_ASSIST_SET_REQ req = new PROTOCOL.GAME.GS_NEWGUILD_ASSIST_SET_REQ();
		req.i64InfoID = data.i64InfoID;
		
		// For each slot, the packet carries the requested amount and, in i32AssistResource, the
		// number parsed from the text field of the row bound to the same resource. A slot with no
		// matching row gets 0.
		for( int i=0; i<4; ++i )
		{
			req.i32LeakResource[i] = _resource_slider_list[_i32LeakResourceUnique[i]].i32Resource;
			
			// Rows are matched by item unique ID rather than by position, because unrequested
			// resources have no row and row j need not be slot i.
			for( int j=0; j<_NLB_ResourceGive.loopManager.itemDatas.Count; ++j )
			{
				LoopBaseItem loopItem = _NLB_ResourceGive.loopManager.itemScripts[j];
				
				Resource_Slider temp = (Resource_Slider)loopItem.clickData;
				
				if( _resource_slider_list[_i32LeakResourceUnique[i]].i32ResourceUnique == temp.i32ResourceUnique )
				{
					int i32Count = 0;
					int.TryParse( _NLB_ResourceGive.loopManager.itemScripts[j].Get<UIInput>("Tf_SolNum").text, out i32Count );
					req.i32AssistResource[i] = i32Count;
					break;
				}
				
				req.i32AssistResource[i] = 0;
			}
		}
		
		SendPacket.GetInstance().SendObject( (ushort)PROTOCOL.GAME.ID.ePACKET_ID.GS_NEWGUILD_ASSIST_SET_REQ, req );


        // After sending, the detail child form and this dialog are both closed.
        NrTSingleton<UnityForms.FormsManager>.Instance.CloseForm(G_ID.GUILD_ASSIST_INFO_CHILD_DLG);
		Close();
	}
}
