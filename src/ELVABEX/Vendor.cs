/*
 * Fills a vendor's stack UI at start. It empties every cell, then gives each listed non-null item
 * a 20 percent chance to be added with a count of one. Adding and removing both go through
 * vendorUI and do nothing when it is unset.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.UI.Extensions;
using UnityEngine.GlobalIllumination;
using ELVABEX.Global;
using ELVABEX.Events;

namespace ELVABEX
{
    public class Vendor : MonoBehaviour
    {
        public StackGroup vendorUI;

        public List<StackItem> StackItems;

        void Start()
        {
            RemoveAllItems();
            if (StackItems != null && StackItems.Count > 0)
            {
                foreach (StackItem item in StackItems)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    // The integer Range excludes 100, so the values 0 to 19 out of 100 add the
                    // item.
                    int randomValue = UnityEngine.Random.Range(0, 100);
                    if (randomValue < 20)
                    {
                        AddItem(item);
                    }
                }
            }
        }

        public int FetchRandomFactor()
        {
            // Reseeds Unity's shared random generator from the current tick count truncated to
            // int, which also affects every later Random call; returns a value from 0 to 99.
            UnityEngine.Random.InitState((int)DateTime.Now.Ticks);
            return UnityEngine.Random.Range(0, 100);
        }

        public void RemoveItem(StackItem item)
        {
            if (vendorUI == null)
            {
                return;
            }
            vendorUI.RemoveItem(item, 1);
        }

        public void RemoveAllItems()
        {
            if (vendorUI == null)
            {
                return;
            }
            // Includes inactive cells so hidden ones are emptied too, removing one from each.
            StackCell[] components = vendorUI.GetComponentsInChildren<StackCell>(true);            
            foreach (StackCell child in components)
            {
                vendorUI.RemoveItem(child, 1);
            }
        }

        //Add item from loacl
        public void AddItem(StackItem item)
        {
            if (vendorUI == null)
            {
                return;
            }
            if (item == null)
            {
                return;
            }
            vendorUI.AddItemFromPrefab(item, 1);            
        }
    }

}
