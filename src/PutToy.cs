/*
 * Runs a toy-shelf screen. Toys named in the saved "AllToys" list appear as icons in a scroll
 * strip, and the player can drag them onto shelf slots and back. Start builds one strip slot per
 * toy from a hidden template and hooks drag events on strip icons and shelf slots. It then
 * restores each toy's last spot from the PlayerPrefs keys "Toy{i}_Place" and "Toy{i}_Index". A
 * slot or shelf counts as empty while its object is inactive; dropping a toy there activates it,
 * copies the sprite and Toy id, saves the new place and hides the dragged object. Slots and
 * shelves are found by object name, which is the integer index saved in prefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class PutToy : MonoBehaviour {
    /// <summary>
    /// Parent whose children are the shelf slots. Each one needs UGUIDrag, Image and Toy
    /// components, "icon" and "shadow" children, and an integer name.
    /// </summary>
    public Transform shelves;

    protected Transform itemsParent;
    protected Transform scrollItem;
    public UnityAction<Transform, int> onClickItem; // 玩具clik回调

    private Transform scrollRect;
    /// <summary>
    /// Toy sprite names. Position i is the toy id used in the pref keys and in Toy.id.
    /// </summary>
    private string[] allToys;

    private void Awake()
    {
    }

    // Use this for initialization
    void Start ()
    {
        AudioPlayer.Instance.PlayBgMusic("bgm_game4");
        allToys = PlayerPrefsX.GetStringArray("AllToys");

        scrollRect = transform.Find ("ItemView/box1/ScrollRect");
        itemsParent = scrollRect.GetComponent<ScrollRect> ().content;
        scrollItem = scrollRect.Find ("ItemPrefab");
        // The template stays hidden; InitItems activates each clone one by one.
        scrollItem.gameObject.SetActive (false);

        // Order matters: allToys must be loaded before InitItems, and slots must exist before the
        // two Show methods look them up by name.
        InitItems ();

		foreach (Transform shelve in shelves) {
			UGUIDrag drag = shelve.GetComponent<UGUIDrag> ();
			drag.OnPrevBeginDragAction += OnPrevBeginDragInShelves;
			drag.OnEndDragAction += OnEndDragInShelves;

		}

        ShowItemInScrollRect();
        ShowItemInShelves();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

    private void OnDestroy()
    {
    }


    /// <summary>
    /// 初始化ScrollRect的Item
    /// </summary>
    protected void InitItems()
    {
        GameObject item = null;
        Transform itemTrans = null;
        // Slot i is named i and its icon starts hidden; ShowItemInScrollRect later fills and shows
        // the icons of toys that sit in the strip. The loop stops at the first toy with no sprite,
        // so later toys get no slot.
        for (int i = 0; i < allToys.Length; ++i){
                Sprite icon = GetIconSprite(i);
                if (icon == null) break;

                item = Instantiate(scrollItem.gameObject);
                itemTrans = item.transform;
                itemTrans.SetParent(itemsParent);
                itemTrans.localScale = Vector3.one;

                item.name = i.ToString();
                item.SetActive(true);
                item.GetComponent<RectTransform>().SetLocalPosZ(0);

                Transform image = itemTrans.Find("icon");
                image.GetComponentInChildren<Image>().sprite = icon;
                image.GetComponentInChildren<Image>().SetNativeSize();
                image.gameObject.SetActive(false);

                UGUIDrag drag = image.GetComponent<UGUIDrag>();
                drag.DragValidCheckEvent += DragValidCheck;
                drag.OnPrevBeginDragAction += OnPrevBeginDrag;
                drag.OnEndDragAction += OnEndDrag;

                drag.isDragOriginPoint = true;
                float offset = 0;
                // Shifts the dragged icon left by half its width, with a minimum of 100. A width
                // of 240 gives -120; a width of 80 gives -100.
                if (icon.textureRect.width < 100)
                {
                    offset = -100;
                }
                else
                {
                    offset = -icon.textureRect.width / 2;
                }
                drag.dragOffset = new Vector2(offset, 0); // 手指处于点击的位置
        } 

		GridLayoutGroup glayout = itemsParent.GetComponent<GridLayoutGroup> ();
        RectTransform content = itemsParent.GetComponent<RectTransform>();
		if (scrollRect.GetComponent<ScrollRect> ().horizontal) {
			// Content length counts every name in allToys. For example, 5 toys with cell 200,
			// spacing 20 and padding 10+10 give 5*220+20 = 1120.
			content.sizeDelta = new Vector2(allToys.Length * (glayout.cellSize.x + glayout.spacing.x) + glayout.padding.left 
				+ glayout.padding.right, glayout.cellSize.y); // 水平布局
		} else if (scrollRect.GetComponent<ScrollRect> ().vertical) {
			content.sizeDelta = new Vector2(glayout.cellSize.x, allToys.Length * (glayout.cellSize.y + glayout.spacing.y) + glayout.padding.top
				+ glayout.padding.bottom); // 垂直布局
		}

		// Pivot and anchors go to the left-middle for a horizontal strip and the top-centre for a
		// vertical one, so the content grows from that edge.
		Vector2 pivot = Vector2.zero;
		if (scrollRect.GetComponent<ScrollRect> ().horizontal) {
			pivot.x = 0.0f;
			pivot.y = 0.5f;
		} else if (scrollRect.GetComponent<ScrollRect> ().vertical) {
			pivot.x = 0.5f;
			pivot.y = 1f;
		}
       
		content.pivot = pivot;
        content.anchorMin = pivot;
        content.anchorMax = pivot;

		Vector3 pos = content.anchoredPosition;
		if (scrollRect.GetComponent<ScrollRect> ().horizontal) {
			pos.x = scrollRect.GetComponent<RectTransform> ().rect.width - content.rect.width;
		} else if (scrollRect.GetComponent<ScrollRect> ().vertical) {
			pos.y = scrollRect.GetComponent<RectTransform> ().rect.height;
		}
		content.anchoredPosition = pos;

        // Only pos.y is kept here. x is set to 0, so a horizontal strip starts at its left end.
        content.anchoredPosition = new Vector2(0, pos.y); // 固定在开始位置
    }

    protected virtual string GetLevelFolderName()
    {
        return null;
    }

    /// <summary>
    /// 获取道具图片
    /// </summary>
    protected virtual Sprite GetIconSprite(int idx)
    {
        // Loads from a Resources folder; a null result ends slot creation in InitItems.
        string path = "Image/Dollmachine/" + allToys[idx];
        return Resources.Load<Sprite> (path);
    }



    /// <summary>
    /// 显示ScrollRect中应该显示的玩具
    /// </summary>
    private void ShowItemInScrollRect()
    {
        string place = "ScrollRect";
        int index = -1;

        // A toy with no saved place counts as in the strip, and with no saved index it goes to
        // slot i. So on first run, toy i shows in slot i.
        for (int i = 0; i < allToys.Length;i++){
            string prefkey = "Toy" + i;
            place = PlayerPrefs.GetString(prefkey + "_Place", "ScrollRect");
            if (place == "ScrollRect"){
                index = PlayerPrefs.GetInt(prefkey + "_Index", -1);
                if (index == -1)
                {
                    index = i;
                }

                Transform toy = itemsParent.Find(index.ToString());
                // A toy whose slot was not made (see InitItems) shows nowhere in the strip.
                if (toy == null) continue;
                Image im = toy.Find("icon").GetComponent<Image>();
                im.sprite = Resources.Load<Sprite>("Image/Dollmachine/" + allToys[i]);
                im.SetNativeSize();
                im.gameObject.SetActive(true);
                // The Toy id carries the toy index so the drop handlers can write the right pref
                // keys.
                im.GetComponent<Toy>().id = i;
            }
        }
    }

    /// <summary>
    /// 显示Shelves中应该显示的玩具
    /// </summary>
    private void ShowItemInShelves()
    {
        string place = "ScrollRect";
        int index = -1;

        for (int i = 0;i < allToys.Length;i++){
            string prefkey = "Toy" + i;
            place = PlayerPrefs.GetString(prefkey + "_Place", "ScrollRect");
            if (place == "Shelves"){
                index = PlayerPrefs.GetInt(prefkey + "_Index", -1);

                // A toy saved on the shelves with a negative index is shown neither here nor in
                // the strip.
                if (index >= 0){
                    Transform shelve = shelves.Find(index.ToString());
                    // Activating the shelf marks it as occupied for OnEndDrag.
                    shelve.gameObject.SetActive(true);
                    shelve.GetComponent<Image>().sprite = Resources.Load<Sprite>("Image/Dollmachine/" + allToys[i]);
                    shelve.GetComponent<Image>().SetNativeSize();
                    shelve.Find("icon").GetComponent<Image>().sprite = Resources.Load<Sprite>
                        ("Image/Dollmachine/" + allToys[i]);
                    shelve.Find("icon").GetComponent<Image>().SetNativeSize();
                    shelve.GetComponent<Toy>().id = i;
                }
            }
        }
    }

    /// <summary>
    /// Accepts only upward drags within 60 degrees of vertical. Straight up gives atan2(-d,0) =
    /// -90, so angle 90. Moving 10 right and 10 up gives angle 135 and passes; 10 right and 1 up
    /// gives about 174 and fails. delta.y &gt; 0 also requires the pointer to be moving up in the
    /// current frame.
    /// </summary>
    protected bool DragValidCheck(PointerEventData eventData)
    {
        // 这里设置拖拽方向，只能向上拖动才会被拖出去
        float rad = Mathf.Atan2(eventData.pressPosition.y - eventData.position.y,
            eventData.pressPosition.x - eventData.position.x);
        float angle = -rad * Mathf.Rad2Deg; // 获得角度
        if (eventData.delta.y > 0 && angle > 30 && angle < 150) {
			return true;
		}
		return false;
    }

    public void OnPrevBeginDrag(UGUIDrag drag, PointerEventData data)
    {
    }

    public void OnEndDrag(UGUIDrag drag, PointerEventData data)
    {
        // Picks the nearest inactive shelf within 1.5 world units of the dropped icon; with none,
        // the icon snaps back.
        Transform minShelve = null;
        float minDistance = float.MaxValue;

		foreach (Transform shelve in shelves) {
			float distance = Vector2.Distance (drag.transform.position, shelve.position);
			if (distance < 1.5f) {
				if (distance < minDistance) {
					if (!shelve.gameObject.activeSelf) { // 该位置是空的
						minShelve = shelve;
						minDistance = distance;
					}
                }
            }
        }

        if (minShelve == null) {
			drag.BackPosition ();
		} else {
            minShelve.gameObject.SetActive(true);
			minShelve.GetComponent<Image> ().sprite = drag.GetComponent<Image> ().sprite;
			minShelve.GetComponent<Image> ().SetNativeSize ();
			minShelve.Find("icon").GetComponent<Image>().sprite = drag.GetComponent<Image>().sprite;
            minShelve.Find("icon").GetComponent<Image>().SetNativeSize();
            minShelve.GetComponent<Toy>().id = drag.GetComponent<Toy>().id;
            string key = "Toy" + drag.GetComponent<Toy>().id;
            PlayerPrefs.SetString(key + "_Place", "Shelves");
			// Parses the shelf's name as its index, the same value ShowItemInShelves later finds
			// it by.
			PlayerPrefs.SetInt (key + "_Index", int.Parse (minShelve.name));

            drag.gameObject.SetActive(false); // 从ScrollRect中暂时移走该玩具
            // BackPosition returns the hidden icon to its slot, so it sits in place when shown
            // again.
            drag.BackPosition();

            AudioPlayer.Instance.PlaySound("put",1);
            AudioPlayer.Instance.PlaySound("right2", 1);
            // Bursts particles at the pointer's world x and y, at depth 90.
            UIManager.instance.ShowParticle3D(null, new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 90), "Particle/Prefab/boomstar");
        }
    }

	/// <summary>
    /// 从Shelves中拖出的操作
    /// </summary>
	public void OnPrevBeginDragInShelves(UGUIDrag drag, PointerEventData data){
        // The shelf shadow is hidden while dragging and shown again when the drag ends.
        drag.transform.Find("shadow").gameObject.SetActive(false);
    }

    public void OnEndDragInShelves(UGUIDrag drag, PointerEventData data)
    {
        // 把阴影显示出来
        drag.transform.Find("shadow").gameObject.SetActive(true);

        // Works like OnEndDrag with a tighter 1-unit radius: the nearest hidden strip icon takes
        // the toy, and the saved index is the name of that icon's parent slot.
        Transform minItem = null;
        float minDistance = float.MaxValue;

        foreach (Transform item in itemsParent){
            Debug.Log("item: " + item);
            Debug.Log("icon: " + item.Find("icon"));
            float distance = Vector2.Distance(drag.transform.position, item.Find("icon").position);
            if (distance < 1){
                if (distance < minDistance){
                    Transform icon = item.Find("icon");
                    if (!icon.gameObject.activeSelf){ // 该位置是空的
                        minItem = icon;
                        minDistance = distance;
                    }
                }
            }
        }

        if (minItem == null){
            drag.BackPosition();
        } else {
            minItem.gameObject.SetActive(true);
            minItem.GetComponent<Image>().sprite = drag.GetComponent<Image>().sprite;
            minItem.GetComponent<Image>().SetNativeSize();
            minItem.GetComponent<Toy>().id = drag.GetComponent<Toy>().id;

            string key = "Toy" + drag.GetComponent<Toy>().id;
            PlayerPrefs.SetString(key + "_Place", "ScrollRect");
            PlayerPrefs.SetInt(key + "_Index", int.Parse(minItem.parent.name));

            // Hiding the shelf marks it empty again for OnEndDrag.
            drag.gameObject.SetActive(false); // 从Shelves中暂时移走该玩具
            drag.BackPosition();
        }
    }

    // -------------------------按钮Event-----------------------

    public void OnBtnBack(Button button)
    {
        ADManager.instance.ShowInterstitialVideoAd("detailpage");
        SceneManager.LoadScene("Dollmachine");
    }
}
