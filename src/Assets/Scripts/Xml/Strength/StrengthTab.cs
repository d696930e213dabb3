/*
 * Strength tab bar whose tab data is its selected StrengthType, Skill or Rune; its awake and close
 * hooks are empty.
 */
using UnityEngine;

public class StrengthTab : TabBar
{
	public enum StrengthType
	{
		Skill,
		Rune,
	}
	public StrengthType type;

	public override void OnAwakeTab ()
	{
	}

	public override void OnCloseTab ()
	{
	}

	public override object GetTabData ()
	{
		return type;
	}
}
