/*
 * A filled Image paired with a boundary image. Each setter applies the same sprite, colour, enable
 * state, material or size to both images, so the two always change together. SetValue fills both
 * to the same amount, gives the boundary its own sprite and rotation, and turns off raycasts on
 * both.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityExtension
{
    public class ArcImage : Image
    {
        public Image img_boundary;

        public void SetValue(Sprite spr, float amount, Sprite boundary, Vector3 boundaryEuler, bool canhit)
        {
            UpdatePic(this, spr, amount);
            UpdatePic(img_boundary, boundary, amount);
            img_boundary.transform.localEulerAngles = boundaryEuler;
        }

        void UpdatePic(Image img, Sprite spr, float amount)
        {
            img.sprite = spr;
            // Native size is taken from the sprite just set, so the size follows each new sprite.
            img.SetNativeSize();
            img.raycastTarget = false;
            img.type = Type.Filled;
            img.fillOrigin = 3;
            img.fillAmount = amount;
        }

        public void SetSprite(Sprite spr, Sprite boundary)
        {
            sprite = spr;
            img_boundary.sprite = boundary;
        }

        public void SetColor(Color c)
        {
            color = c;
            img_boundary.color = c;
        }

        public void ResetColor()
        {
            SetColor(Color.white);
        }

        public void SetEnable(bool state)
        {
            enabled = state;
            img_boundary.enabled = state;
        }

        public void SetMaterial(Material mat)
        {
            material = mat;
            img_boundary.material = mat;
        }

        public void UpdateSizeDelta(Vector2 size)
        {
            rectTransform.sizeDelta = size;
            img_boundary.rectTransform.sizeDelta = size;
        }
    }
}
