/*
 * Activates a tile highlight and picks its sprite, animator and extra effect object from the
 * effect type string.
 */
using UnityEngine;
using UnityEngine.UI;

public class csTileEffect : MonoBehaviour 
{
	public Image mEffectTileImage;
	public Animator mAnimator;
	public GameObject mEffectObject;

	public void ShowEffect( string _type)
	{
		gameObject.SetActive( true);

		// Any other type only activates the object and keeps the previous sprite and animator
		// state.
		switch( _type)
		{
		case "Hero":
			mEffectTileImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty, "Tile_Move");
			mAnimator.enabled = true;
			mEffectObject.SetActive( true);
			break;
		case "SpellCard":
			mEffectTileImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty, "Tile_DisableMove");
			mAnimator.enabled = true;
			mEffectObject.SetActive( true);
			break;
		case "HeroAttackRange":
			mEffectTileImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( string.Empty, "Tile_Disable");
			mAnimator.enabled = false;
			mEffectObject.SetActive( false);
			break;
		}
	}
}
