/*
 * Shares two lists of strings and two lock objects through a static instance that each Awake
 * overwrites.
 */
using System.Collections.Generic;
using UnityEngine;

public class BundleIdList : MonoBehaviour {

    public static BundleIdList  instance;
   
   
    public object locker = new object();
    public object moreAppLocker = new object();

    public List<string> urls = new List<string>();
    public List<string> onlyOnDisplay = new List<string>();

    void Awake()
    {
        instance = this;
    }   
}
