/*
 * Spreads registered child transforms across a set of layout groups, one row per group, in
 * sibling-index order. AddObject, RemoveChild and SetSiblingIndex edit a dictionary keyed by
 * transform and mark the cached sorted list dirty. BalanceRows rebuilds that list, works out how
 * many items go in each row, reparents each child in order and hides unused rows.
 * GetTransformForIndex reads the sorted list and rebuilds it first when it is dirty.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UIGridLayout : MonoBehaviour {

    struct LayoutOrder
    {
        public int siblingIndex;
        public Transform transform;
    }

	public int numElementsPerLine = 5;
	public int minElementsBeforeAutobalance = 4;
	public LayoutGroup[] layouts;
	public bool autoBalance = false;
	public bool limitByWidth = false;
	
	/// <summary>
	/// Each transform appears at most once, together with its sibling index.
	/// </summary>
	private Dictionary<Transform, LayoutOrder> m_childDict = new Dictionary<Transform, LayoutOrder>();
	private List<LayoutOrder> m_sortedList = new List<LayoutOrder>();
	private bool m_dirty = true;

	public void AddObject( Transform p_obj, bool forceBalanceRows=true, int p_sibIndex=-1 )
	{
		LayoutOrder order = new LayoutOrder();
		// The default index is the current count, so a fourth new child gets 3 and sorts last.
		// Re-adding an existing child with -1 also moves it to the end.
		order.siblingIndex = p_sibIndex == -1 ? m_childDict.Count : p_sibIndex;
		order.transform = p_obj;

		if( !m_childDict.ContainsKey( p_obj ) )
		{
			m_childDict.Add( p_obj, order );
		}
		else
		{
			m_childDict[p_obj] = order;
		}
	   
        if (forceBalanceRows)
        {
            BalanceRows();
        }

        this.m_dirty = true;
	}

	public void RemoveChild( Transform p_obj, bool forceBalanceRows = true)
	{
		if( m_childDict.ContainsKey( p_obj ) )
		{
			m_childDict.Remove( p_obj );
		}

        if (forceBalanceRows)
        {
            BalanceRows();
        }

        this.m_dirty = true;
	}
	
	public void SetSiblingIndex( Transform p_obj, int p_sibIndex )
	{
		if( m_childDict.ContainsKey( p_obj ) )
		{
			LayoutOrder order = m_childDict[p_obj];
			order.siblingIndex = p_sibIndex;
			m_childDict[p_obj] = order;
		}

        this.m_dirty = true;
	}

	public void BalanceRows()
	{
		List<LayoutOrder> list = m_childDict.Values.ToList();
		
		// Equal sibling indices never compare as equal, so such children have no fixed order
		// between them.
		list.Sort( (x, y) =>
		    	{
		    		return x.siblingIndex < y.siblingIndex ? -1 : 1;
		    	} );
		
		m_sortedList = list;

        this.m_dirty = false;

        int numElementsPerLine = 0;

        // Auto balance splits exactly two rows evenly. For example, 7 children with 5 per line
        // make ceil(7/5)=2 rows, so each row gets ceil(7/2)=4 items, giving rows of 4 and 3.
        if (this.autoBalance == true && this.GetNumLines() == 2 && m_childDict.Count > minElementsBeforeAutobalance )
        {
            numElementsPerLine = Mathf.CeilToInt((float)m_childDict.Count / 2f);
        }
        else
        {
            numElementsPerLine = this.numElementsPerLine;  
        }

		// Width limiting overrides the count above. It uses the first child's width, or its
		// LayoutElement preferred width, the spacing of the first layout, and the width of that
		// child's current parent.
		if (this.limitByWidth == true && list.Count > 0 && layouts.Length > 0)
		{
			RectTransform rt = list[0].transform as RectTransform;
			float width = rt.rect.width;
			
			LayoutElement le = rt.GetComponent<LayoutElement>();
			if (le != null)
				width = le.preferredWidth;
			
			float spacing = 0f;
			HorizontalOrVerticalLayoutGroup layout = layouts[0] as HorizontalOrVerticalLayoutGroup;
			if (layout != null)
				spacing = layout.spacing;  
			
			float availableSpace = (rt.parent as RectTransform).rect.width;

			numElementsPerLine = 0;

            // For example, with a parent of 500, items of 100 and spacing of 10, the space goes
            // 400, 290, 180, 70, which gives 4 items. The first item pays no spacing.
            while (availableSpace > width)
			{
				availableSpace -= width;

				if (numElementsPerLine > 0)
					availableSpace -= spacing;

				numElementsPerLine++;
			}
		}

		// This keeps the modulo below from dividing by zero when nothing fits.
		if (numElementsPerLine < 1)
			numElementsPerLine = 1;
		
		int layoutIndex = 0;
		int numItems = 0;

        for (int i=0; i < list.Count; i++)
		{
			list[i].transform.SetParent(layouts[layoutIndex].transform, false);
			list[i].transform.SetAsLastSibling();
			numItems++;

			// Moves to the next row after every numElementsPerLine items, but only if items remain
			// and another layout exists. Any overflow piles into the last layout.
			if (numItems % numElementsPerLine == 0 && i + 1 < list.Count && layoutIndex + 1 < layouts.Length)
				layoutIndex++;
		}
		
		for (int i=0; i < layouts.Length; i++)
		{
			// Rows up to the last one used are shown, and with no children every row is hidden.
			layouts[i].gameObject.SetActive(i <= layoutIndex && numItems > 0);
		}
	}
	
	public Transform GetTransformForIndex(int index)
	{
		// Sorts the same way as BalanceRows but does not reparent anything.
		if (this.m_dirty == true)
		{
            List<LayoutOrder> list = m_childDict.Values.ToList();

            list.Sort((x, y) =>
            {
                return x.siblingIndex < y.siblingIndex ? -1 : 1;
            });

            m_sortedList = list;

            this.m_dirty = false;
		}

		if (index >= 0 && index < m_sortedList.Count)
		{
			return m_sortedList[index].transform;
		}

		return null;
	}
	
	private int GetNumLines()
	{
		// This uses the configured count, not the per-row value BalanceRows computes.
		int numLines = Mathf.CeilToInt((float)m_childDict.Count / ((float)numElementsPerLine * 1f));
		return numLines;
	}
}
