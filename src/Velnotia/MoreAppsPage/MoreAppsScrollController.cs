/*
 * Builds a list of app entries under the ContentSizeFitter's transform. AddItem instantiates the
 * prefab and fills its ItemView from the item data. ClearList destroys the entries, and ItemCount
 * reports how many were added since the last clear.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Velnotia.MoreAppsPage
{
    public class MoreAppsScrollController : MonoBehaviour
    {

        [SerializeField] Image _itemPrefab;
        [SerializeField] ContentSizeFitter _fitter;
        int _itemCount = 0;

        public void AddItem(MoreAppsHandler.ItemContainer itemData)
        {
            // The prefab must carry an ItemView with its icon, name and button assigned.
            Image newItem = Instantiate(_itemPrefab);
            ItemView itemView = newItem.GetComponent<ItemView>();

            itemView.btn.onClick.AddListener(itemData.btnAction);
            itemView.appName.text = itemData.appName;
            itemView.icon.sprite = itemData.sprite;

            // Parenting under the fitter places the item in the layout. Scale is then reset to
            // one, because SetParent keeps world scale.
            newItem.transform.SetParent(_fitter.transform);
            newItem.transform.localScale = Vector3.one;

            _itemCount += 1;
        }

        public void ClearList()
        {
			// The count resets at once, but Destroy removes the objects only at the end of the
			// frame.
			_itemCount = 0;

			foreach (Transform item in _fitter.transform)
            {
                if (item != _fitter.transform)
                {
                    Destroy(item.gameObject);
                }
            }
        }



        public int ItemCount
        {
            get
            {
                return _itemCount;
            }
        }

    }
}
