/*
 * Orders components by game object name with string CompareTo; non-Component arguments make the
 * cast throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NameComparer: IComparer
{
  	public virtual int Compare(object trA, object trB)
  	{
    	return  Convert.ToInt32(((Component)trA).gameObject.name.CompareTo(((Component)trB).gameObject.name));
  	}
}
