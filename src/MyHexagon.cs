/*
 * Drives one hexagonal board cell. On startup it classifies its height from its world y position,
 * resolves a terrain type, and sets the child outline's Trap damage and material to match.
 * Afterwards it forwards mouse events to the unit standing on it, or falls back to the base cell
 * behaviour when the cell is empty. It shows reachability, paths, and hero and enemy attacks by
 * moving itself or its outline to originalPos plus markOffset and tinting the outline's overlay
 * image. Unmarking restores originalPos, which Awake captures before any marking. At each turn
 * start it clears its status depending on who occupies it.
 */
using UnityEngine;
using DG.Tweening;
using ELVABEX;
using ES3Types;
using UnityEngine.UI;
using ES3Internal;
using Pixelplacement;
using System;

class MyHexagon : Hexagon
{
    /// <summary>
    /// Renderers of this cell and of its child named Outline, looked up once in Awake.
    /// </summary>
    Renderer hexagonRenderer;
    Renderer outlineRenderer;
    Color defaultColor;
    float defaultAlpha;
    private float highlightAlpha = 0.5f;

    /// <summary>
    /// Resting world position captured in Awake. Every mark places the cell or outline at this
    /// value plus markOffset, and every unmark sets it back, so repeated marks never accumulate. As
    /// declared, markOffset is zero, so the marked position equals originalPos.
    /// </summary>
    Vector3 originalPos = new Vector3(0,0,0);
    Vector3 markOffset = new Vector3(0,0,0);
    /// <summary>
    /// Terrain used when cellType is the OnRandomSpecials placeholder; Start fills it from
    /// GuiController if it is still None.
    /// </summary>
    private CellType RandomCellType;

    /// <summary>
    /// Handle of the latest punch-scale tween started by StartAnimateOutline.
    /// </summary>
    Tweener t;

    /// <summary>
    /// Guards StartAnimateOutline against starting a second punch while one is playing; the tween's
    /// completion callback clears it.
    /// </summary>
    bool isAnimationGoing = false;
    /// <summary>
    /// Set by MarkAsEnemyAttack once the overlay is shown; neither unmark method resets it.
    /// </summary>
    public bool IsEnemyAttackCell = false;

    /// <summary>
    /// Runs after Awake, so originalPos is already valid when the outline is reset to it below.
    /// </summary>
    private void Start()
    {
        // Height class comes from exact float equality on world y: 0.5 is High, -0.5 is Low, and
        // anything else (for example 0.49) is Normal.
        if(this.transform.position.y == 0.5f)
        {
            PosType = CellPosType.High;
        } else if(this.transform.position.y == -0.5f)
        {
            PosType = CellPosType.Low;
        } else
        {
            PosType = CellPosType.Normal;
        }

        // Low cells always get random terrain, overriding any cellType set before Start.
        if(PosType == CellPosType.Low) {
            cellType = CellType.OnRandomSpecials;
        }

        HexagonOutline _hexagonOutline = this.gameObject.GetComponentInChildren<HexagonOutline>();
        if(_hexagonOutline != null)
        {
            // Snaps the outline to the resting position and gives it the cell's material, which a
            // terrain branch below may then replace.
            _hexagonOutline.transform.position = this.originalPos;
            _hexagonOutline.GetComponent<Renderer>().material = this.GetComponent<Renderer>().material;

            Image[] images = _hexagonOutline.GetComponentsInChildren<Image>();
            if(images != null)
            {
                // Hides the second Image (index 1), the overlay that the mark methods later tint;
                // the Length check skips outlines with fewer than two images.
                if(images.Length > 1)
                    images[1].color = new Color(0,0,0,0);
            }
            Trap trap = _hexagonOutline.GetComponent<Trap>();

            // A RandomCellType already set on this cell is kept; only None is replaced by the
            // GuiController's value.
            if(this.RandomCellType == CellType.None)
                this.RandomCellType = GuiController.Instance.RandomCellType;

            // Only the placeholder is replaced. For example, a Low cell whose random type is OnIce
            // becomes OnIce and takes the OnIce branch below.
            if(this.cellType == CellType.OnRandomSpecials)
                this.cellType = this.RandomCellType;

            // Terrain setup needs the outline's Trap; without one, the cell keeps the shared
            // material and no damage is configured.
            if(trap != null)
            {
                // Most branches set Trap damage, clear the hit effect prefab, swap the outline
                // material, and ask GuiController to build the matching visuals for this cell.
                switch(cellType)
                {
                    // These types leave the Trap exactly as authored.
                    case CellType.None:
                    case CellType.OnFire:
                    case CellType.Obstacle:
                    case CellType.OnOil:
                    case CellType.OnBlood:
                    case CellType.OnStoneSpike:
                    case CellType.OnTrap:
                        break;
                    // Lava keeps its hit effect prefab and requests no extra visual from
                    // GuiController.
                    case CellType.OnLava:
                        _hexagonOutline.GetComponent<Renderer>().material = GuiController.Instance.LavaCellMaterial;
                        trap.HitDamage = 100;
                        break;
                    case CellType.OnWater:
                        trap.HitDamage = 0;
                        trap.HitEffectPrefab = null;
                        _hexagonOutline.GetComponent<Renderer>().material = GuiController.Instance.WaterCellMaterial;
                        GuiController.Instance.ShowWaterOnBuild(this);
                        break;
                    case CellType.OnIce:
                        trap.HitDamage = 0;
                        trap.HitEffectPrefab = null;
                        _hexagonOutline.GetComponent<Renderer>().material = GuiController.Instance.IceCellMaterial;
                        GuiController.Instance.ShowIceOnBuild(this);
                        break;
                    case CellType.OnAcid:
                        trap.HitDamage = 100;
                        trap.HitEffectPrefab = null;
                        _hexagonOutline.GetComponent<Renderer>().material = GuiController.Instance.AcidCellMaterial;
                        GuiController.Instance.ShowAcidOnBuild(this);
                        break;
                    case CellType.OnSwamp:
                        // Swamp is the only branch here that sets a nonzero MovemenetDamage.
                        trap.HitDamage = 1;
                        trap.MovemenetDamage = 1;
                        trap.HitEffectPrefab = null;
                        _hexagonOutline.GetComponent<Renderer>().material = GuiController.Instance.SwampCellMaterial;
                        GuiController.Instance.ShowSwampOnBuild(this);
                        break;
                    case CellType.OnGrass:
                        trap.HitDamage = 0;
                        trap.MovemenetDamage = 0;
                        trap.HitEffectPrefab = null;
                        _hexagonOutline.GetComponent<Renderer>().material = GuiController.Instance.GrassCellMaterial;
                        GuiController.Instance.ShowGrassOnBuild(this);
                        break;
                    case CellType.OnSpear:
                        trap.HitDamage = 100;
                        trap.MovemenetDamage = 0;
                        trap.HitEffectPrefab = null;
                        _hexagonOutline.GetComponent<Renderer>().material = GuiController.Instance.SpearCellMaterial;
                        GuiController.Instance.ShowSpearOnBuild(this);
                        break;
                    case CellType.OnGrave:
                        trap.HitDamage = 100;
                        trap.MovemenetDamage = 0;
                        trap.HitEffectPrefab = null;
                        _hexagonOutline.GetComponent<Renderer>().material = GuiController.Instance.GraveCellMaterial;
                        GuiController.Instance.ShowGraveOnBuild(this);
                        break;
                    case CellType.OnBone:
                        trap.HitDamage = 100;
                        trap.MovemenetDamage = 0;
                        trap.HitEffectPrefab = null;
                        _hexagonOutline.GetComponent<Renderer>().material = GuiController.Instance.InsideMonsterCellMaterial;
                        GuiController.Instance.ShowBoneOnBuild(this);
                        break;
                    // Any other type only zeroes hit damage and keeps the material copied from the
                    // cell.
                    default:
                        trap.HitDamage = 0;
                        break;
                }
            }           
        }

        // Get notification from Cell Grid
        GuiController.Instance.CellGrid.TurnStarted += CellGrid_TurnStarted;
    }

    /// <summary>
    /// Handler for the grid's TurnStarted event, subscribed at the end of Start. It clears the cell
    /// when the cell is empty and not permanently taken. It also clears it when the occupant's Unit
    /// has hit points at or below zero, is flagged dead, or has an inactive object. An occupant
    /// without a Unit component leaves the cell unchanged.
    /// </summary>
    private void CellGrid_TurnStarted(object sender, EventArgs e)
    {
        if(this.UnitOnCell == null && !this.isPermanantTaken)
        {
            this.ClearCellStatus();
        }

        if(this.UnitOnCell != null)
        {
            var unitState = this.UnitOnCell.GetComponent<Unit>();
            if(unitState != null)
            {
                if(unitState.CurrentHitPoints <= 0 || unitState.IsDead || !unitState.gameObject.active)
                {
                    this.ClearCellStatus();
                }
            }
        }

    }

    /// <summary>
    /// Requires a child transform named Outline with a Renderer: Find returns null when that child
    /// is absent, and the following GetComponent call then throws.
    /// </summary>
    public void Awake()
    {
        hexagonRenderer = GetComponent<Renderer>();
        Transform outline = transform.Find("Outline");
        outlineRenderer = outline.GetComponent<Renderer>();
        defaultColor = Color.white;

        SetColor(hexagonRenderer, defaultColor);
        SetColor(outlineRenderer, defaultColor);

        originalPos = this.gameObject.transform.position;

        // Both occupancy flags start cleared; the TurnStarted handler reads isPermanantTaken to
        // decide whether an empty cell is cleared.
        this.isPermanantTaken = false;
        this.IsTaken = false;
    }

    /// <summary>
    /// A click on an occupied cell goes to the occupant's MyUnit. The base cell handling runs only
    /// when the cell is empty or the occupant has no MyUnit.
    /// </summary>
    public override void OnMouseDown()
    {
        if(this.UnitOnCell != null)
        {

            var cell = this.UnitOnCell.GetComponent<MyUnit>();
            if(cell != null) 
            {
                cell.OnMouseDown();
                
                // Switch to this character
                if(cell is Hero)
                {
                    // For heroes, after the unit's own click handling, it flags a manual switch on
                    // InputManager and refreshes the hero's buff, magic and info displays.
                    var hero = cell.GetComponent<Hero>();
                    InputManager.Instance.DoSwitchHeroMannually = true;

                    hero.UpdateBuffDispaly();
                    hero.UpdateMagicDispaly();
                    hero.DisplayHeroInfo();
                }
                
            } else
            {
                base.OnMouseDown();
            }

        } else
        {
            base.OnMouseDown();
        }
    }

    /// <summary>
    /// Hover is likewise forwarded to the occupant. An occupant with exactly 0 hit points is
    /// detached from the cell first but still receives this enter event; the next hover then
    /// reaches the base cell.
    /// </summary>
    public override void OnMouseEnter()
    {
        if(this.UnitOnCell != null)
        {
            var cell = this.UnitOnCell.GetComponent<MyUnit>();
            if(cell != null)
            {
                if(cell.CurrentHitPoints == 0)
                {
                    UnitOnCell = null;
                }
                cell.OnMouseEnter();
                return;
            } else
            {
                base.OnMouseEnter();
                return;
            }
        } else
        {
            base.OnMouseEnter();
        }
    }

    /// <summary>
    /// Returns true as soon as any neighbour in the grid's cell list is attack-blockable, and false
    /// when none is, including when there are no neighbours.
    /// </summary>
    public bool IsShield()
    {
        var neighbours = GetNeighbours(GuiController.Instance.CellGrid.Cells);
        foreach(Cell neighbour in neighbours)
        {
            if(neighbour.IsAttackBlockable)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Scans GuiController's hero list, skipping null entries and objects without a Unit. Returns
    /// true for the first hero that is in the selected state and not moving.
    /// </summary>
    private bool CheckHeroReachable()
    {
        for(int i = 0; i < GuiController.Instance.Heros.Count; i++)
        {
            GameObject hero = GuiController.Instance.Heros[i];
            if(hero == null) continue;
            
            Unit heroUnit = hero.GetComponent<Unit>();
            if(heroUnit == null) continue;

            if(heroUnit.UnitState is UnitStateMarkedAsSelected && !heroUnit.isMoving)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Measured from the Outline child's renderer bounds, which are in world space, rather than
    /// from the cell's own renderer.
    /// </summary>
    public override Vector3 GetCellDimensions()
    {
        return transform.Find("Outline").GetComponent<Renderer>().bounds.size;
    }

    private void StopAnimateOutline()
    {
        this.isAnimationGoing = false;
    }

    /// <summary>
    /// Plays one DOTween punch of 0.2 on each axis over 0.3 seconds with a single vibration; the
    /// completion callback clears the guard so the next call can start a new punch.
    /// </summary>
    private void StartAnimateOutline()
    {
        if (isAnimationGoing)
            return;
        
        isAnimationGoing = true;
        HexagonOutline _hexagonOutline = this.gameObject.GetComponentInChildren<HexagonOutline>();
        if(_hexagonOutline != null)
        {
            t = _hexagonOutline.transform.DOPunchScale(new Vector3(0.2f,0.2f,0.2f),0.3f,1);
            t.OnComplete(
                () =>
                {
                    StopAnimateOutline();
                }
            );
        }
    }

    /// <summary>
    /// Lifts the outline, shows its overlay, and pushes the overlay to local z 1.1 while keeping
    /// its x and y. The overlay turns faint green (alpha 0.1) when a selected hero is not moving,
    /// or otherwise when it is not the enemy turn. During the enemy turn with no such hero, the
    /// overlay keeps its previous color.
    /// </summary>
    private void ShowOutline()
    {
        HexagonOutline _hexagonOutline = this.gameObject.GetComponentInChildren<HexagonOutline>();
        if(_hexagonOutline != null)
        {
            _hexagonOutline.transform.position = this.originalPos + markOffset;
            Image[] images = _hexagonOutline.GetComponentsInChildren<Image>();
            if(images != null)
            {
                if(images[1] != null)
                {
                    images[1].gameObject.SetActive(true);
                    images[1].rectTransform.localPosition = new Vector3(images[1].rectTransform.localPosition.x, images[1].rectTransform.localPosition.y, 1.1f);
                    if(CheckHeroReachable())
                    {
                        images[1].color = new Color(0, 1, 0, 0.1f);
                    }
                    else
                    {
                        if(!GameManager.Instance.IsEnemyTurn)
                            images[1].color = new Color(0, 1, 0, 0.1f);
                    }
                }               
            }
        }
    }

    /// <summary>
    /// Resets only the outline position; the overlay image keeps its color and active state.
    /// </summary>
    private void HideOutline()
    {
        HexagonOutline _hexagonOutline = this.gameObject.GetComponentInChildren<HexagonOutline>();
        if(_hexagonOutline != null)
        {
            _hexagonOutline.transform.position = this.originalPos;
        }

    }

    /// <summary>
    /// Lifts the cell body, then the outline with the green reachability overlay.
    /// </summary>
    public override void MarkAsReachable()
    {
        this.gameObject.transform.position = originalPos + markOffset;
        ShowOutline();
    }

    /// <summary>
    /// Lifts the cell and passes yellow to SetColor for the cell's renderer, leaving the outline
    /// overlay unchanged.
    /// </summary>
    public override void MarkAsFirstMoveReachable()
    {
        this.gameObject.transform.position = originalPos + markOffset;
        SetColor(hexagonRenderer, Color.yellow);
    }

    /// <summary>
    /// Lifts the cell and switches to the move cursor; no overlay is shown.
    /// </summary>
    public override void MarkAsPath()
    {
        this.gameObject.transform.position = originalPos + markOffset;
        CursorManager.Instance.SetMoveCursor();
    }

    /// <summary>
    /// Always hides the image cursor first. When the occupant has a MyUnit, the exit goes to that
    /// unit, which is detached at exactly 0 hit points as in OnMouseEnter. When the occupant has no
    /// MyUnit, neither the unit nor the base cell receives the exit.
    /// </summary>
    public override void OnMouseExit()
    {
        CursorManager.Instance.HideImageCursor();
        if(this.UnitOnCell != null)
        {

            var cell = this.UnitOnCell.GetComponent<MyUnit>();
            if(cell != null) 
            {
                if(cell.CurrentHitPoints == 0)
                {
                    UnitOnCell = null;
                }
                cell.OnMouseExit();
                return;
            }
        } else
        {            
            base.OnMouseExit();
        }
    }

    /// <summary>
    /// Moves only the cell body up or back to rest; the outline position is left as it is.
    /// </summary>
    public override void MarkAsPushAwayHighlighted(bool doShow)
    {
        if(doShow)
        {
            this.gameObject.transform.position = originalPos + markOffset;
        } else
        {
            this.gameObject.transform.position = originalPos;
        }
    }

    /// <summary>
    /// Lifts the outline and shows the overlay without setting a color, so it keeps whatever tint
    /// was last applied.
    /// </summary>
    public void MarkAsAttackableEnemy()
    {
        HexagonOutline _hexagonOutline = this.gameObject.GetComponentInChildren<HexagonOutline>();
        if(_hexagonOutline != null)
        {
            _hexagonOutline.transform.position = this.originalPos + markOffset;
            Image[] images = _hexagonOutline.GetComponentsInChildren<Image>();

            if(images != null)
            {
                if(images[1] != null)
                {
                    images[1].gameObject.SetActive(true);
                }               
            }
        }
    }

    /// <summary>
    /// Starts the overlay at a red with alpha 50/255, then loops a 0.5-second linear tween to a
    /// brighter red with alpha 100/255 and back, with no loop limit. UnMark and UnMarkAttackCell
    /// stop it with DOTween.Kill on the image.
    /// </summary>
    public void MarkAsHeroAttack()
    {
        HexagonOutline _hexagonOutline = this.gameObject.GetComponentInChildren<HexagonOutline>();
        if(_hexagonOutline != null)
        {
            _hexagonOutline.transform.position = this.originalPos + markOffset;
            Image[] images = _hexagonOutline.GetComponentsInChildren<Image>();

            if(images != null)
            {
                if(images[1] != null)
                {
                    images[1].gameObject.SetActive(true);

                    Color color1 =  new Color32(245 , 0 , 0 , 50);
                    Color color2 =  new Color32(255 , 0 , 0 , 100);

                    images[1].color = color1;

                    images[1].DOColor(color2 , 0.5f).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
                }               
            }
        }
    }


    /// <summary>
    /// Both branches show the attack target indicators. With doFlash, the overlay also tweens
    /// toward a red with alpha 100 for four Yoyo loops of 0.25 seconds each: two there-and-back
    /// cycles lasting 1 second and ending on the starting color.
    /// </summary>
    public void MarkAsEnemyAttack(bool doFlash = false)
    {
        HexagonOutline _hexagonOutline = this.gameObject.GetComponentInChildren<HexagonOutline>();
        if(_hexagonOutline != null)
        {
            _hexagonOutline.transform.position = this.originalPos + markOffset;
            Image[] images = _hexagonOutline.GetComponentsInChildren<Image>();

            if(images != null)
            {
                if(images[1] != null)
                {
                    images[1].gameObject.SetActive(true);

                    if(doFlash == false)
                    {
                        GuiController.Instance.DisplayAttackTargetIndicators(this);
                    }
                    else
                    {
                        GuiController.Instance.DisplayAttackTargetIndicators(this);
                        images[1].DOColor(new Color32(245 , 0 , 0 , 100) , 0.25f).SetLoops(4, LoopType.Yoyo);
                    }

                    // The flag is set only when the outline and its overlay image exist.
                    this.IsEnemyAttackCell = true;
                }               
            }
        }
    }

    /// <summary>
    /// Does nothing during the enemy turn. Otherwise it sends the terrain's title and description
    /// to the HUD, then separate descriptions for high ground, enemy spawn and trap spawn when
    /// those apply, so one hover can make several DisplayItemDescription calls in that order.
    /// </summary>
    public override void MarkAsHighlighted()
    {
        if(GameManager.Instance.IsEnemyTurn) return;

        // Types without a case here, such as OnGrave and OnBone, send no terrain text.
        switch(this.cellType)
        {
            case CellType.None: 
                HudManager.Instance.DisplayItemDescription("Ground", "No special effects.");
                break;
            case CellType.OnWater:
                HudManager.Instance.DisplayItemDescription("Water", "Applies Wet.");
                break;
            case CellType.OnAcid:
                HudManager.Instance.DisplayItemDescription("Acid", "Applies Wet and deals 3 damage.");
                break;
            case CellType.OnSwamp:
                HudManager.Instance.DisplayItemDescription("Swamp", "Applies Flammable, deals 1 damage, and reduces Move by 1.");
                break;
            case CellType.OnGrass:
                HudManager.Instance.DisplayItemDescription("Grass", "Applies Flammable.");
                break;
            case CellType.OnSpear:
                HudManager.Instance.DisplayItemDescription("Spear Trap", "Deals 3 damage.");
                break;
            case CellType.OnTrap:
                HudManager.Instance.DisplayItemDescription("Trap", "Deals 5 damage.");
                break;
            case CellType.OnBlood:
                HudManager.Instance.DisplayItemDescription("Blood", "Applies Wet.");
                break;
            case CellType.OnIce:
                HudManager.Instance.DisplayItemDescription("Ice", "Applies Wet.");
                break;
            case CellType.OnStoneSpike:
                HudManager.Instance.DisplayItemDescription("Stone Spikes", "Deals 1 damage and reduces Move by 1.");
                break;
            case CellType.OnOil:
                HudManager.Instance.DisplayItemDescription("Oil", "Applies Flammable.");
                break;
            case CellType.OnFire:
                HudManager.Instance.DisplayItemDescription("Fire", "Deals 1 damage.");
                break;
            case CellType.OnLava:
                HudManager.Instance.DisplayItemDescription("Lava", "Instantly kills non-boss, non-flying units.");
                break;
            case CellType.Obstacle:
                // Obstacle text defaults to a generic description, which the occupant's
                // UnitDescription replaces when one is attached.
                string titleBuffer = "Obstacle";
                string desBuffer = "Blocks movement and causes collision damage.";
                if(this.UnitOnCell != null)
                {
                    var unitDescription = this.UnitOnCell.GetComponent<UnitDescription>();
                    if(unitDescription != null)
                    {
                        titleBuffer = unitDescription.Title;
                        desBuffer = unitDescription.Description;
                    }
                }
                HudManager.Instance.DisplayItemDescription(titleBuffer, desBuffer);
                break;
        }

        if(this.PosType == CellPosType.High)
        {
            HudManager.Instance.DisplayItemDescription("High Ground", "Blocks units on lower ground; may increase attack range or damage.");
        }

        if(this.IsUnitSpawn)
        {
            HudManager.Instance.DisplayItemDescription("Enemy Spawn", "Spawns an enemy next turn. Blocking units take 1 damage.");
        }

        if(this.IsGroundSpawn)
        {
            HudManager.Instance.DisplayItemDescription("Trap Spawn", "A trap will appear; it deals 5 damage.");
        }

        // Lastly lifts the outline and tints the overlay pale yellow with alpha 50/255, shown only
        // when at least two images exist.
        HexagonOutline _hexagonOutline = this.gameObject.GetComponentInChildren<HexagonOutline>();
        if(_hexagonOutline != null)
        {
            _hexagonOutline.transform.position = this.originalPos + markOffset;
            Image[] images = _hexagonOutline.GetComponentsInChildren<Image>();

            if(images != null && images.Length > 1)
            {
                if(images[1] != null)
                {
                    images[1].gameObject.SetActive(true);
                    images[1].color = new Color32(255 , 255 , 85 , 50);
                }               
            }
        }
    }

    /// <summary>
    /// Performs the same reset as UnMark but also runs during the enemy turn: it lowers the cell
    /// and the outline, kills tweens on the overlay and makes it fully transparent. The overlay
    /// stays active, and IsEnemyAttackCell keeps its value.
    /// </summary>
    public void UnMarkAttackCell()
    {
        this.gameObject.transform.position = originalPos;
        HexagonOutline _hexagonOutline = this.gameObject.GetComponentInChildren<HexagonOutline>();
        if(_hexagonOutline != null)
        {
            _hexagonOutline.transform.position = this.originalPos;
            Image[] images = _hexagonOutline.GetComponentsInChildren<Image>();

            if(images != null)
            {
                if(images[1] != null)
                {
                    // Killing tweens first stops a looping or flashing color tween from
                    // overwriting the transparent color on its next update.
                    DOTween.Kill(images[1]);
                    images[1].color = new Color(0,0,0,0);
                }               
            }
        }
    }

    /// <summary>
    /// Does nothing during the enemy turn, so markings made then stay in place; UnMarkAttackCell is
    /// the variant that resets regardless of whose turn it is.
    /// </summary>
    public override void UnMark()
    {
        if(GameManager.Instance.IsEnemyTurn) return;
        this.gameObject.transform.position = originalPos;
        

        HexagonOutline _hexagonOutline = this.gameObject.GetComponentInChildren<HexagonOutline>();
        if(_hexagonOutline != null)
        {
            _hexagonOutline.transform.position = this.originalPos;
            Image[] images = _hexagonOutline.GetComponentsInChildren<Image>();

            if(images != null)
            {
                if(images[1] != null)
                {
                    DOTween.Kill(images[1]);
                    images[1].color = new Color(0,0,0,0);
                }               
            }
        }
    }

    private void SetColor(Renderer renderer, Color color)
    {
    }

    private void SetColor(Renderer renderer, Color color, float alpha)
    {
    }   
}
