/*
 * Holds the settings for a grid of item cells: a title, the cell size, the cell data, a selected
 * count per entry, and optional click callbacks. The constructor fills these in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 道具entry所需要的参数
/// </summary>
public class TipMaterialData
{
	public string tabName;
	public int cellWidth = 120;
	public int cellHeight =120;
	public List<CommonCellData> dataList;
	public int[] sldNum;
	public bool isName;
	/// <summary>
	/// Given a clicked cell, returns a predicate, presumably for filtering other cells.
	/// </summary>
	public delegate Predicate<CommonCellData> MaterialClickFilter(CommonCellData d);
	public MaterialClickFilter OnMaterialClickFilter;
	public delegate int MaertialClickSelectedLimitNum(CommonCellData d);
	public MaertialClickSelectedLimitNum OnMaterialClickSelectedLimitNum;
	/// <summary>
	/// No code here sets or reads this field.
	/// </summary>
	public int limit;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="TipMaterialData"/> class.
	/// </summary>
	/// <param name="name">道具标题.</param>
	/// <param name="data">CommonCellData列表.</param>
	/// <param name="sld">需求数量，一般为1，用于分阵营进入添加好友.</param>
	public TipMaterialData(string name, List<CommonCellData> data, int[] sld = null,int cellWidth=120,int cellHeight=120,bool isName=false)
	{
		this.tabName = name;
		this.dataList = data;
		
		// Without sld, each data entry gets a count of 0; a null data list would throw here.
		if (sld == null) {
			this.sldNum = new int[this.dataList.Count];
			for (int i = 0; i < this.sldNum.Length; i++)
				this.sldNum [i] = 0;
		} else
			this.sldNum = sld;
		this.cellWidth=cellWidth;
		this.cellHeight=cellHeight;
		this.isName=isName;
	}
}
