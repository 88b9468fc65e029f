/*
 * Base component for an effect that lasts a number of turns on a grid cell. Assigning Cell calls
 * the virtual SetCellFlag, which subclasses can override to flag the cell, and each
 * RemoveGroundEffect call counts one turn.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Pixelplacement;
namespace ELVABEX
{
    public class GroundEffect : MonoBehaviour
    {
        
        protected int turnsElapsed;
        [Tooltip("How many turns ground effect last")]
        [Range(1, 1000)]
        public int Duraton = 1;
        [HideInInspector]
        public GroundEffectType _GroundEffectType;
        
        private Cell _cell;
        public Cell Cell
        {
            get
            {
                return _cell;
            }
            set
            {
                _cell = value;
                this.SetCellFlag();
            }
        }

        void Start()
        {
        }

        public virtual void SetCellFlag()
        {
            _GroundEffectType = GroundEffectType.None;
        }

        public virtual void RemoveGroundEffect()
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so
            // calls after destruction return here.
            if (this == null || this.gameObject == null)
                return;

            turnsElapsed++;
            // With Duraton 1, the first call only counts the turn. The second call, with
            // turnsElapsed at 2, sinks the object to y -1 over 1 second, clears the cell's flags
            // and destroys the object after 2 seconds, once the tween has ended.
            if (turnsElapsed > Duraton)
            {
                var moveTarget = new Vector3(gameObject.transform.position.x, -1, gameObject.transform.position.z);
                gameObject.transform.DOMove(moveTarget, 1);
              
                if (this.Cell != null)
                {
                    this.Cell.groundEffectType = GroundEffectType.None;
                    this.Cell.cellType = CellType.None;
                }
                Destroy(gameObject, 2);
            }
        }



    }
}
