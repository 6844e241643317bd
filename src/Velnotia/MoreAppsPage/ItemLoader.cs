/*
 * Inspector-editable lists of app entries, one per platform, each holding an icon sprite, display
 * name and identifier.
 */
using System;
using UnityEngine;

namespace Velnotia.MoreAppsPage
{
    [AddComponentMenu("More Apps/Item Loader")]
    public class ItemLoader : MonoBehaviour
    {
        public ItemElement[] AndroidApps;
        public ItemElement[] IosApps;

        
        [Serializable]
        public class ItemElement
        {
            public Sprite AppIcon;
            public string AppName;
            public string AppId;
        }


    }
}
