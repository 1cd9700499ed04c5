using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Recycles itemCount views over maxCount data rows, moving the top view to the bottom (or back) as
/// the content scrolls.
/// </summary>
public class InfiniteScroll : ScrollRect
{
    /// <summary>
    /// 스크롤에 들어갈 아이템.
    /// </summary>
    public InfiniteScrollItem item;
    private List<InfiniteScrollItem> itemList = new List<InfiniteScrollItem>();

    [SerializeField]
    public int itemCount = 9; //얼만큼의 아이템 개수만큼 화면에 그려줄것인가, 화면에 차는 아이템 개수보다 1~2개 정도 많아야 함.
    private int maxCount = 9;//스크롤에 들어 가는 총 데이터.

    private float itemHeight;
    private float contentHeight;

    private int firstIndex; //화면에 처음 보이는 아이템 리스트 인덱스.
    private int lastIndex; //화면에 마지막으로 보이는 아이템의 리스트 인덱스.

    private int moveCount; //아이템이 이동하는 횟수.<플러스는 아래로 마이너스는 위로>

    private RectTransform scrollRectTransform;

    private object listData;

    private bool isInit;

    protected override void Start()
    {
        if (isInit == false)
        {
            // Falls back to 3 rows when nothing called InitItem before Start.
            InitItem(3, listData);
        }

        base.Start();
    }

    public void InitItem(int _maxCount, object data)
    {
        isInit = true;
        maxCount = _maxCount;
        itemList.Clear();
        listData = data;

        if (scrollRectTransform == null)
        {
            scrollRectTransform = transform.GetComponent<RectTransform>();
        }

        if (item != null)
        {
            RectTransform itemtrans = item.GetComponent<RectTransform>();
            if (itemtrans != null)
            {
                itemHeight = itemtrans.sizeDelta.y;

                // With itemHeight 100 and itemCount 9: maxCount 20 gives 900, maxCount 3 in a
                // 500-high viewport gives 500, and maxCount 7 gives 700. The content never grows
                // past itemCount rows.
                contentHeight = _maxCount >= itemCount ? itemHeight * itemCount :
                                (itemHeight * maxCount) < scrollRectTransform.sizeDelta.y ? scrollRectTransform.sizeDelta.y :
                                itemHeight * maxCount;

                Vector2 size = content.sizeDelta;
                size.y = contentHeight;
                content.sizeDelta = size;

                firstIndex = 0;

                InfiniteScrollItem itemObj = null;
                for (int i = 0; i < itemCount; i++)
                {
                    if (content.childCount > i)
                    {
                        if (_maxCount > i)
                        {
                            itemObj = content.GetChild(i).GetComponent<InfiniteScrollItem>();
                        }
                        else
                        {
                            // Destroy is deferred to the end of the frame, so childCount and the
                            // child indexes stay stable for the rest of this loop.
                            Destroy(content.GetChild(i).gameObject);
                            continue;
                        }
                    }
                    else
                    {
                        if (_maxCount > i)
                        {
                            itemObj = Instantiate(item);
                            itemObj.transform.SetParent(content, false);
                            itemObj.name = (i + 1).ToString();
                        }
                        else
                        {
                            break;
                        }
                    }

                    RectTransform rectTrans = itemObj.GetComponent<RectTransform>();

                    if (rectTrans != null)
                    {
                        rectTrans.anchorMin = content.anchorMin;
                        rectTrans.anchorMax = content.anchorMax;
                        // The row centre sits below the content anchor: with height 100, row 0 is
                        // at y -50 and row 2 is at y -250.
                        rectTrans.anchoredPosition = (Vector2.down * itemHeight * 0.5f + Vector2.down * i * itemHeight);
                    }

                    itemObj.UpdateItem(i, listData);
                    itemList.Add(itemObj);

                    lastIndex = i;
                }
            }
        }
    }

    // 스크롤 move 에서 위치가 변경될때 호출 되는 함수 
    // 스크롤 Momvent 의 value Changed는 스크롤이 움직일 때 마다 호출되지만 변경된 위치에서 Content의 anchoredPosition 함수는 한번만 호출된다. 
    // 호출 되는 횟수가 이동 된 위치일 경우에 ( 한번 이상 이동하여 아이템 갯수를 넘어 갔을 때 ) 다시 한 번 Update 되도록 하였다.
    protected override void SetContentAnchoredPosition(Vector2 position)
    {
        int move = 0;
        // 위로 움직일 때 
        if ((firstIndex > 0) && (moveCount > (int)(position.y / itemHeight)))
        {
            move = -1;
            moveCount--;
            firstIndex--;
            lastIndex--;
        }
        else if (lastIndex < (maxCount - 1) && (moveCount < (int)(position.y / itemHeight)))
        {
            move = 1;
            moveCount++;
            firstIndex++;
            lastIndex++;
        }

        if (move == 1)
        {
            //아래로 스크롤 이동시.
            InfiniteScrollItem item = itemList[0]; //제일 위의 아이템을 가져옴.                
            // The view is removed first, so the last entry read next is the remaining bottom view.
            itemList.Remove(item);// 리스트에 삭제
            RectTransform itemRect = item.GetComponent<RectTransform>();
            RectTransform lastRect = itemList[itemList.Count - 1].GetComponent<RectTransform>();

            if (itemRect != null)
            {
                // itemList must stay in top-to-bottom order. The sibling order is kept the same
                // way.
                itemRect.anchoredPosition = (Vector2.up * (lastRect.anchoredPosition.y - itemHeight));
                itemRect.SetAsLastSibling();
            }

            //마지막 인덱스에 새로운 데이터를 적용 시켜줌.
            item.name = (lastIndex + 1).ToString();

            item.UpdateItem(lastIndex, listData);

            itemList.Add(item);
        }
        else if (move == -1)
        {
            //위로 스크롤 이동시 
            InfiniteScrollItem item = itemList[itemList.Count - 1]; //제일 아래쪽 아이템을 가져옴                
            itemList.Remove(item);//리스트에서 삭제
            RectTransform itemRect = item.GetComponent<RectTransform>();
            RectTransform firstRect = itemList[0].GetComponent<RectTransform>();

            if (itemRect != null)
            {
                itemRect.anchoredPosition = (Vector2.up * (firstRect.anchoredPosition.y + itemHeight));//위로 스크롤 이동시 가져옴 아이템의 포시션
                itemRect.SetAsFirstSibling();
            }

            //위로 이동하는 것이기 때문에 가장 앞쪽 인덱스에 데이터를 적용시킴.
            item.name = (firstIndex + 1).ToString();

            item.UpdateItem(firstIndex, listData);

            itemList.Insert(0, item);
        }

        base.SetContentAnchoredPosition(position);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        // Recycling only happens when there are more rows than views.
        if (maxCount > itemCount)
        {
            if (MoveItem())
            {
                moveCount = 0; //위치를 초기 위치로 돌려 놓을 때.
            }
        }

        base.OnEndDrag(eventData);
    }

    // 스크롤 드레그 이후에 실행 함수 
    private bool MoveItem()
    {
        int setCount = maxCount >= itemCount ? itemCount : maxCount;
        for (int i = 0; i < setCount; i++)
        {
            RectTransform rectTrans = itemList[i].GetComponent<RectTransform>();
            if (rectTrans != null)
            {
                rectTrans.anchoredPosition = (Vector2.down * itemHeight * 0.5f + Vector2.down * i * itemHeight);
            }
        }
        Vector2 position = content.anchoredPosition;

        if (moveCount > 0 || moveCount < 0)
        {
            position.y = position.y - moveCount * itemHeight;
            content.anchoredPosition = position;

            return true;
        }

        return false;
    }
}
