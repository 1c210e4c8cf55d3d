using DG.Tweening;
using UnityEngine;

/// <summary>
/// The bow the player aims: the string is pulled back along the bow's local x by the stretch power
/// and snaps back to rest when the arrow is fired.
/// </summary>
public class BowController : MonoBehaviour
{
	public SpriteRenderer arc;
	public SpriteRenderer bowString;
	public SpriteRenderer loadedArrow;

	// A full stretch (k = 1) pulls the string this far back.
	const float maxStretch = 50f;

	float stringRestX;
	float arrowOffsetX;
	bool stretching = false;

	void Awake()
	{
		stringRestX = bowString.transform.localPosition.x;
		arrowOffsetX = loadedArrow.transform.localPosition.x - stringRestX;
		loadedArrow.enabled = false;
	}

	public void TryStretch()
	{
		if (!stretching)
		{
			stretching = true;
			loadedArrow.enabled = true;
			DNSoundManager.GetInstance().PlaySound("bow_stretch", 0.5f);
		}
	}

	public void SetStretchPower(float k)
	{
		SetStringX(stringRestX - maxStretch * k);
	}

	public void CancelStretch()
	{
		stretching = false;
		loadedArrow.enabled = false;
		SetStringX(stringRestX);
	}

	public void StopAiming()
	{
		CancelStretch();
	}

	public void Fire()
	{
		stretching = false;
		loadedArrow.enabled = false;
		bowString.transform.DOKill();
		bowString.transform.DOLocalMoveX(stringRestX, 0.1f);
		DNSoundManager.GetInstance().PlaySound("shot", 1f);
	}

	public void Show()
	{
		arc.DOFade(1f, 0.3f);
		bowString.DOFade(1f, 0.3f);
		loadedArrow.DOFade(1f, 0.3f);
	}

	public void Hide()
	{
		arc.DOFade(0f, 0.3f);
		bowString.DOFade(0f, 0.3f);
		loadedArrow.DOFade(0f, 0.3f);
	}

	public void OnStartTransition()
	{
		CancelStretch();
	}

	void SetStringX(float x)
	{
		bowString.transform.DOKill();
		bowString.transform.localPosition = new Vector3(x, bowString.transform.localPosition.y, bowString.transform.localPosition.z);
		loadedArrow.transform.localPosition = new Vector3(x + arrowOffsetX, loadedArrow.transform.localPosition.y, loadedArrow.transform.localPosition.z);
	}
}
