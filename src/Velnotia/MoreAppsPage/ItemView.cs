/*
 * Holds references to one list entry's icon image, name label and button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


namespace Velnotia.MoreAppsPage
{
    public class ItemView : MonoBehaviour
    {

        public Image icon;
        public Text appName;
        public Button btn;
      
    }



}
