/*
 * Replaces the system mouse pointer with a UI Image whose sprite is chosen per action, such as
 * moving, aiming, melee or treasure. Every public setter goes through SetCursor, which shows the
 * image and hides the system pointer; HideImageCursor does the reverse. Each LateUpdate hides the
 * image cursor when the pointer is over a UI element, but only if a ray from the camera through
 * the mouse also hits a scene collider. Nothing re-shows it automatically, so a setter must be
 * called again.
 */
using Pixelplacement;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


namespace ELVABEX
{
    public class CursorManager : Singleton<CursorManager>
    {
        public Image ImageCursor;

        public Sprite MoveCursor;
        public Sprite ShieldCursor;
        public Sprite AimCursor;
        public Sprite AimStopCursor;
        public Sprite ExplosionBarrelCursor;
        public Sprite TreasureCursor;
        public Sprite MeleeCursor;

        /// <summary>
        /// Last sprite assigned, used to skip redundant assignments.
        /// </summary>
        private Sprite _currentCursor;
        private void Start()
        {
            SetMoveCursor();
        }
        public void SetMoveCursor()
        {
            SetCursor(MoveCursor);
        }
        public void SetShieldCursor()
        {
            SetCursor(ShieldCursor);
        }
        public void SetMeleeCursor()
        {
            SetCursor(MeleeCursor);
        }
        public void SetAimCursor()
        {
            SetCursor(AimCursor);
        }
        public void SetAimStopCursor()
        {
            SetCursor(AimStopCursor);
        }
        public void SetExplosionBarrelCursor()
        {
            SetCursor(ExplosionBarrelCursor);
        }
        public void SetTreasureCursor()
        {
            SetCursor(TreasureCursor);
        }
        public void SetDefaultCursor()
        {
            // The default cursor is the system pointer, so the image cursor is hidden.
            HideImageCursor();
        }

        void SetCursor(Sprite cursorSprite)
        {
            if (ImageCursor == null)
                return;

            ImageCursor.gameObject.SetActive(true);
            Cursor.visible = false;

            // The sprite is reassigned only when it changes, but image and pointer visibility are
            // reset on every call.
            if (_currentCursor == cursorSprite)
                return;

            ImageCursor.sprite = cursorSprite;
            _currentCursor = cursorSprite;
        }

        void LateUpdate()
        {
            if (GuiController.Instance == null || GuiController.Instance.MainCamera == null)
                return;
            // The ray reaches 10000 units. With no hit, nothing changes this frame, even over UI.
            if (Physics.Raycast(GuiController.Instance.MainCamera.ScreenPointToRay(Input.mousePosition), out RaycastHit hitInfo, 10000f))
            {
                if (EventSystem.current.IsPointerOverGameObject())
                {
                    HideImageCursor();
                }
            }
        }

        public void HideImageCursor()
        {
            if (ImageCursor != null)
            {
                ImageCursor.gameObject.SetActive(false);
            }
            Cursor.visible = true;
        }
    }
}
