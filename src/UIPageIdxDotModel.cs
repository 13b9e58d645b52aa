/*
 * Bound data for one page-index dot: its colour, selected flag and scale. The shared palette
 * colours and the normal and chosen scales are static fields. A tap raises TapPageIdxEvt with the
 * dot's Idx, so the owner sets Idx and attaches the handler.
 */
using System;
using EZData;
using UnityEngine;

// 翻页圆点
public class UIPageIdxDotModel : Context
{
	public static readonly Color BLUE = UIDataUtils.ConvertColor(60, 150, 255);
	public static readonly Color BLUE_BUY = UIDataUtils.ConvertColor(150, 220, 255);
	public static readonly Color YELLOW = UIDataUtils.ConvertColor(233, 184, 51);
	public static readonly Color GRAY = UIDataUtils.ConvertColor(128, 128, 128);
	public static readonly Vector3 DotSize = Vector3.one;
	/// <summary>
	/// The chosen dot is drawn 1.5 times as wide and as tall, and z stays 1.
	/// </summary>
	public static readonly Vector3 DotChoseSize = new Vector3(1.5f, 1.5f, 1f);

	public Action<int> TapPageIdxEvt;

	private readonly Property<Color> _privateColorProperty = new Property<Color>();
	public Property<Color> ColorProperty { get { return _privateColorProperty; } }
	public Color Color
	{
		get { return ColorProperty.GetValue(); }
		set { ColorProperty.SetValue(value); }
	}

	private readonly Property<bool> _privateSelectedProperty = new Property<bool>();
	public Property<bool> SelectedProperty { get { return _privateSelectedProperty; } }
	public bool Selected
	{
		get { return SelectedProperty.GetValue(); }
		set { SelectedProperty.SetValue(value); }
	}

	private readonly Property<Vector3> _privateSizeProperty = new Property<Vector3>();
	public Property<Vector3> SizeProperty { get { return _privateSizeProperty; } }
	public Vector3 Size
	{
		get { return SizeProperty.GetValue(); }
		set { SizeProperty.SetValue(value); }
	}

	/// <summary>
	/// The page index reported by taps; the owner sets it.
	/// </summary>
	public int Idx;

	public void OnTapPageIdx()
	{
		// A tap with no handler attached does nothing.
		if (TapPageIdxEvt != null)
			TapPageIdxEvt(Idx);
	}
}
