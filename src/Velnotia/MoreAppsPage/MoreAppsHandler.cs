using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Velnotia.MoreAppsPage
{
    /// <summary>
    /// Fills the More Apps list from the ItemLoader's apps for the running platform; each row's
    /// button opens that app's store page.
    /// </summary>
    public class MoreAppsHandler : MonoBehaviour
    {
        public static MoreAppsHandler instance;
        public ItemLoader loader;
        public MoreAppsScrollController scrollController;

        public class ItemContainer
        {
            public UnityAction btnAction;
            public string appName;
            public Sprite sprite;
        }

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// A list that already has items is left as it is unless forceUpdate is set.
        /// </summary>
        public IEnumerator updateUI(bool forceUpdate)
        {
            if (!forceUpdate && scrollController.ItemCount > 0)
            {
                yield break;
            }
            scrollController.ClearList();
            // Old rows are destroyed at the end of the frame.
            yield return null;

            bool ios = Application.platform == RuntimePlatform.IPhonePlayer;
            foreach (ItemLoader.ItemElement app in ios ? loader.IosApps : loader.AndroidApps)
            {
                string url = ios ? "https://apps.apple.com/app/id" + app.AppId : "https://play.google.com/store/apps/details?id=" + app.AppId;
                ItemContainer item = new ItemContainer();
                item.btnAction = () => Application.OpenURL(url);
                item.appName = app.AppName;
                item.sprite = app.AppIcon;
                scrollController.AddItem(item);
            }
        }
    }
}
