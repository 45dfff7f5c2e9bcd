/*
 * Only enumerations are declared here: UI input triggers, a play direction, and conditions for
 * enabling before play or disabling afterward, where the reverse values are -1.
 */
using UnityEngine;

namespace AnimationOrTween
{
	public enum Trigger
	{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1, }
	public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, IgnoreDisabledState = 2, }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1, }
}
