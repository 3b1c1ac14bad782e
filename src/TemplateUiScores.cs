/*
 * Animates score displays counting up from zero to their target values each time the menu is
 * shown. Setup gives the animator a two-point spline that reaches 1 at the 'interpolation' time,
 * or at 1 by default. OnStart pairs each child parameter with the same-named parent parameter and
 * keeps only numeric pairs, with the parent value as the target. While the animator plays, each
 * frame shows every target scaled by the animator's current value. On the frame it stops, the
 * exact targets are written.
 */
using System.Collections.Generic;
using UnityEngine;

public class TemplateUiScores : TemplateUiMenu
{
	private List<KeyValuePair<TemplateUtParameter, TemplateUtParameter>> mParameters = new List<KeyValuePair<TemplateUtParameter, TemplateUtParameter>>();
	private UTAnimator mAnimator = new UTAnimator();

	public override void OnSetup(UTXmlParser.Tag tag)
	{
		UnityEngine.Debug.Log("IT IS START OF TemplateUiScores __________");
		UTXmlParser.Attribute attribute = tag.FindAttribute("interpolation");
		if (attribute != null)
		{
			UTSplineInterpolator utSplineInterpolator = new UTSplineInterpolator();
			utSplineInterpolator.Add(0.0f, 0.0f);
			// With interpolation="2" the curve runs from 0 at time 0 to 1 at time 2, stretching
			// the count-up over that span of animator time.
			utSplineInterpolator.Add(attribute.Value.AsFloat().Value, 1f);
			this.mAnimator.Interpolator = utSplineInterpolator;
		}
		else
		{
			UTIInterpolator utiInterpolator = new UTSplineInterpolator();
			utiInterpolator.Add(0.0f, 0.0f);
			utiInterpolator.Add(1f, 1f);
			this.mAnimator.Interpolator = utiInterpolator;
		}
	}

	public override void OnStart()
	{
		using (IEnumerator<TemplateUtParameter> enumerator = this.GetChildrenTemplate<TemplateUtParameter>().GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				TemplateUtParameter templateUtParameter = enumerator.Current;
				TemplateUtParameter forParameter = this.Parent.ResolveTemplate<TemplateUtParameter>(templateUtParameter.name);
				// Pairs are stored as (target, display), and string or boolean targets are
				// skipped, so their children are never animated.
				if (forParameter.IsFloat || forParameter.IsInteger)
					this.mParameters.Add(this.Reset(new KeyValuePair<TemplateUtParameter, TemplateUtParameter>(forParameter, templateUtParameter)));
			}
		}
	}

	public override void OnShown()
	{
		// Zeroing before restart keeps the last run's final numbers from showing until the first
		// animated frame.
		this.mParameters.ForEach(p => this.Reset(p));
		this.mAnimator.IsEnabled = true;
		this.mAnimator.Restart();
	}

	private void Update()
	{
		if (!this.mAnimator.IsPlaying)
			return;
		this.mAnimator.Update(Time.deltaTime);
		// Playing is rechecked after advancing, so the frame on which the animation ends falls
		// through to the exact final values below; on later frames the early return above skips
		// everything.
		if (this.mAnimator.IsPlaying)
		{
			using (List<KeyValuePair<TemplateUtParameter, TemplateUtParameter>>.Enumerator enumerator = this.mParameters.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<TemplateUtParameter, TemplateUtParameter> current = enumerator.Current;
					// Integer targets are rounded up and stored as a float. For example, a target
					// of 10 with an animator value of 0.42 shows 5, the ceiling of 4.2.
					if (current.Key.IsFloat)
						current.Value.Value = (object) (float) ((double) this.mAnimator.Animate() * (double) current.Key.ValueAsFloat);
					else if (current.Key.IsInteger)
						current.Value.Value = (object) Mathf.Ceil((float) ((double) this.mAnimator.Animate() * (double) current.Key.ValueAsInteger));
				}
				return;
			}
		}
		using (List<KeyValuePair<TemplateUtParameter, TemplateUtParameter>>.Enumerator enumerator = this.mParameters.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				KeyValuePair<TemplateUtParameter, TemplateUtParameter> current = enumerator.Current;
				if (current.Key.IsFloat)
					current.Value.Value = current.Key.ValueAsFloat;
				else if (current.Key.IsInteger)
					current.Value.Value = current.Key.ValueAsInteger;
			}
		}
	}

	/// <summary>
	/// Integer targets start at 0, float targets at 0.0.
	/// </summary>
	private KeyValuePair<TemplateUtParameter, TemplateUtParameter> Reset(KeyValuePair<TemplateUtParameter, TemplateUtParameter> parameters)
	{
		// The type is read from the Key (target) side while the zero is written to the Value
		// (display) side. The same pair is returned so it can be used inline when adding.
		if (parameters.Key.IsInteger)
			parameters.Value.Value = 0;
		else if (parameters.Key.IsFloat)
			parameters.Value.Value = 0.0f;
		return parameters;
	}
}
