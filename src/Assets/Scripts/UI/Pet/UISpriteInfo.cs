/*
 * Works out where the visible part of an NGUI sprite lies once its padding and transform scale are
 * applied, so callers can align the drawn image rather than the transform. Init must run before
 * any property is read, and every property also reads the parent transform.
 */
using UnityEngine;

public class UISpriteInfo
{
    UISprite uiSprite;
    public UISpriteInfo()
    {
        
    }

    public void Init(UISprite sp)
    {
        uiSprite = sp;
    }

    public float imageHeight
    {
        // Height spans both paddings plus one, times the absolute scale: paddings 0.1 and 0.2 with
        // scale.y 100 give 130.
        get { return (uiSprite.sprite.paddingBottom + uiSprite.sprite.paddingTop + 1) * Mathf.Abs(uiSprite.transform.localScale.y); }
    }

    public float imageWidth
    {
        get { return (uiSprite.sprite.paddingLeft + uiSprite.sprite.paddingRight + 1) * Mathf.Abs(uiSprite.transform.localScale.x); }
    }

    public float imagePaddingLeft
    {
        // A negative x scale mirrors the sprite, so the right padding then lies on the left.
        get { return uiSprite.transform.localScale.x > 0 ? uiSprite.sprite.paddingLeft : uiSprite.sprite.paddingRight; }
    }

    public float imagePaddingTop
    {
        get { return uiSprite.transform.localScale.y > 0 ? uiSprite.sprite.paddingTop : uiSprite.sprite.paddingBottom; }
    } 

    public Vector2 imageCenter
    {
        get
        {
            Vector2 retVec = Vector2.zero;
            Vector2 absScale = new Vector2(Mathf.Abs(uiSprite.transform.localScale.x), Mathf.Abs(uiSprite.transform.localScale.y));

            // Offset from the pivot to the visible center, times the parent scale: scale.x 100,
            // left padding 0.1 and right 0.3 give width 140 and offset -70 + 50 + 10 = -10.
            retVec.x = uiSprite.transform.localPosition.x + (-imageWidth / 2 + absScale.x/2 + imagePaddingLeft * absScale.x) * uiSprite.transform.parent.localScale.x;
            retVec.y = uiSprite.transform.localPosition.y + ( imageHeight / 2 - absScale.y/2 - imagePaddingTop  * absScale.y) * uiSprite.transform.parent.localScale.y;
            return retVec;
        }
    }

    public Vector3 imageTop
    {
        get 
        {
            Vector3 retVec = new Vector3(imageCenter.x, 0, 0);
            // y holds only the offset from the center line, without localPosition.y, so callers
            // add the position themselves.
            retVec.y += (imageHeight / 2 - uiSprite.sprite.paddingTop * uiSprite.transform.localScale.y) * uiSprite.transform.parent.localScale.y;
            return retVec;
        }
    }

    public Vector3 imageBottom
    {
        get
        { 
            Vector3 retVec = new Vector3(imageCenter.x, 0, 0);
            retVec.y += (-imageHeight / 2 + uiSprite.sprite.paddingBottom * uiSprite.transform.localScale.y) * uiSprite.transform.parent.localScale.y;
                return retVec;
        }
    }
}
