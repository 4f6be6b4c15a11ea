/*
 * Holds scene UI references and swaps marker sprites so that one chosen element shows its
 * highlighted image. spriteElements stores two sprites per mark: index i*2 is the normal image and
 * i*2+1 the highlighted one. SwapSprite chooses between the first and second mark arrays by
 * curtarget, and RestMarks sets both arrays back to their normal images.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {

    public GameObject close_favoriteItem;
    public GameObject favoriteTarget;
    public GameObject close_Scanner;
	public GameObject screenShot;
	public Animator menu;
	public Animator qrcode;

    public SpriteRenderer[] spriteMarks;
    public Sprite[] spriteElements;
    public SpriteRenderer[] spriteMarks2;

	public void SwapSprite(int id, int curtarget)
    {
        if (curtarget.Equals(0))
        {
            for (int i = 0; i < spriteMarks.Length; i++)
            {

                // id is 1-based: id 3 highlights index 2 with spriteElements[5], while id 0 or an
                // id past the array length highlights nothing.
                if (!i.Equals(id - 1))
                {
                    spriteMarks[i].sprite = spriteElements[i * 2];
                }
                else
                {
                    spriteMarks[i].sprite = spriteElements[i * 2 + 1];
                }
            }
        }
        else
        {
            // Any nonzero curtarget selects the second array.
            for(int i = 0; i < spriteMarks2.Length; i++)
            {

                if (!i.Equals(id - 1))
                {
                    spriteMarks2[i].sprite = spriteElements[i * 2];
                }
                else
                {
                    spriteMarks2[i].sprite = spriteElements[i * 2 + 1];
                }
            }
        }
       
    }

    public void RestMarks()
    {
        for(int i=0;i< spriteMarks.Length; i++)
        {
            spriteMarks[i].sprite = spriteElements[i * 2];
            spriteMarks2[i].sprite= spriteElements[i * 2];

        }
    }

	//UIButton

    public void OnOpenFavorite(bool status)
    {
        favoriteTarget.SetActive(status);
    }

    public void ScreenShotBtn(bool status)
    {
        screenShot.SetActive(status);
    }

	public void PlayAnim(Animator anim, string values){
		anim.SetTrigger (values);
	}

	public void QRCodeView(){
		// Out is triggered only while the first child of the QR code object is active.
		if (qrcode.transform.GetChild (0).gameObject.activeSelf)
		{
			qrcode.SetTrigger ("Out");
		}
	}
}
