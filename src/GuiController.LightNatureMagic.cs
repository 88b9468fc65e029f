/*
 * Spawns spell visuals above board cells and places ground effects on cells, keeping each cell's
 * cellType in step with what it shows. Each ShowMagic_ method follows the same flow: it creates
 * its prefab at a height above the cell, triggers a light or nature ground effect with two integer
 * arguments, and schedules destruction after the root ParticleSystem's main duration, or after 3
 * seconds if the root has none. The cell-based ground helpers skip high cells and cells that
 * already have a type, and the water and ice helpers put out fire first. The OnBuild variants
 * parent an effect under the cell without touching its type, and CreateUnitOnCell registers a
 * barrel unit with the grid, the Enemies list and the cell.
 */
using UnityEngine;
using DG.Tweening;
using ELVABEX;

/// <summary>
/// GUI controller.
/// </summary>

#region Light

#region Known Magics

public partial class GuiController : Pixelplacement.Singleton<GuiController>
{
    /// <summary>
    /// Creates the prefab 1.2 units above the cell with no rotation, then calls the light ground
    /// effect with 0 and 3. Only the prefab is checked, so callers must pass a non-null cell. If
    /// the prefab is unset, the method returns before anything is created or any ground effect
    /// runs.
    /// </summary>
    public void ShowMagic_Light_3(Cell cell)
    {
        if (Magic_Light_3_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.2f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Light_3_Prefab, pos, Quaternion.identity);

        ShowLightGroundByPos(cell, 0, 3);
        // The 3-second fallback applies only when the spawned root has no ParticleSystem. With
        // one, its main.duration wins, so a system lasting 1.5 seconds is destroyed after 1.5
        // seconds.
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        // The delayed Destroy is the only cleanup. The instance is not stored anywhere, so nothing
        // else can cancel or reuse it.
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Follows the same flow as ShowMagic_Light_3, except that the ground effect gets 1 and 1
    /// instead of 0 and 3.
    /// </summary>
    public void ShowMagic_Light_4(Cell cell)
    {
        if (Magic_Light_4_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.2f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Light_4_Prefab, pos, Quaternion.identity);

        ShowLightGroundByPos(cell, 1,1);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Matches ShowMagic_Light_3 step for step: 1.2 units of height, identity rotation, and a
    /// ground call with 0 and 3.
    /// </summary>
    public void ShowMagic_Light_5(Cell cell)
    {
        if (Magic_Light_5_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.2f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Light_5_Prefab, pos, Quaternion.identity);

        ShowLightGroundByPos(cell, 0, 3);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Matches ShowMagic_Light_3 step for step, with the same height, rotation and ground
    /// arguments.
    /// </summary>
    public void ShowMagic_Light_6(Cell cell)
    {
        if (Magic_Light_6_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.2f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Light_6_Prefab, pos, Quaternion.identity);

        ShowLightGroundByPos(cell, 0, 3);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Spawns 5 units above the cell rather than 1.2; the ground call stays at 0 and 3. A cell at
    /// (4, 0, 2) gives a spawn point of (4, 5, 2).
    /// </summary>
    public void ShowMagic_Light_7(Cell cell)
    {
        if (Magic_Light_7_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 5, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Light_7_Prefab, pos, Quaternion.identity);

        ShowLightGroundByPos(cell, 0, 3);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Uses the same 5-unit height and the same ground arguments as ShowMagic_Light_7.
    /// </summary>
    public void ShowMagic_Light_8(Cell cell)
    {
        if (Magic_Light_8_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 5, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Light_8_Prefab, pos, Quaternion.identity);

        ShowLightGroundByPos(cell, 0, 3);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Spawns 1.3 units above the cell and passes 1 and 1 to the light ground effect.
    /// </summary>
    public void ShowMagic_Light_9(Cell cell)
    {
        if (Magic_Light_9_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.3f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Light_9_Prefab, pos, Quaternion.identity);

        ShowLightGroundByPos(cell,1,1);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Checks the cell for null before the prefab, so a null cell returns quietly here instead of
    /// failing at the position read.
    /// </summary>
    public void ShowMagic_Light_10(Cell cell)
    {
        if (cell == null) return;
        if (Magic_Light_10_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.5f, 0);
        pos = pos + height;
        // Tilts the instance 90 degrees about the X axis, unlike the identity rotation most of the
        // other effects use. The height is 1.5 units.
        GameObject gO = GameObject.Instantiate(Magic_Light_10_Prefab, pos, Quaternion.Euler(90, 0f, 0f));

        ShowLightGroundByPos(cell, 1, 1);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Has the same null-cell guard and 1.5-unit height as ShowMagic_Light_10, but no rotation.
    /// </summary>
    public void ShowMagic_Light_11(Cell cell)
    {
        if (cell == null) return;
        if (Magic_Light_11_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.5f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Light_11_Prefab, pos, Quaternion.identity);

        ShowLightGroundByPos(cell, 1,1);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}
#endregion
#endregion


#region Nature

#region Known Magics

public partial class GuiController
{
    /// <summary>
    /// Adds a zero offset, so the effect spawns exactly at the cell's position, tilted 90 degrees
    /// about X. The nature ground effect gets 2 and 1.
    /// </summary>
    public void ShowMagic_Nature_1(Cell cell)
    {
        if (Magic_Nature_1_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 0, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Nature_1_Prefab, pos, Quaternion.Euler(90, 0f, 0f));

        ShowNatureGroundByPos(cell, 2, 1);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Spawns 3 units above the cell with no rotation, and the nature ground effect gets 2 and 2.
    /// </summary>
    public void ShowMagic_Nature_2(Cell cell)
    {
        if (Magic_Nature_2_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 3f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Nature_2_Prefab, pos, Quaternion.identity);

        ShowNatureGroundByPos(cell, 2, 2);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Spawns 1.2 units up and passes 1 and 3 to the nature ground effect.
    /// </summary>
    public void ShowMagic_Nature_3(Cell cell)
    {
        if (Magic_Nature_3_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.2f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Nature_3_Prefab, pos, Quaternion.identity);

        ShowNatureGroundByPos(cell, 1, 3);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Spawns 1.2 units up and passes 1 and 1 to the nature ground effect.
    /// </summary>
    public void ShowMagic_Nature_4(Cell cell)
    {
        if (Magic_Nature_4_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.2f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Nature_4_Prefab, pos, Quaternion.identity);

        ShowNatureGroundByPos(cell,1,1);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Spawns 1.2 units up and passes 2 and 1, the same ground arguments as ShowMagic_Nature_1 but
    /// without the tilt.
    /// </summary>
    public void ShowMagic_Nature_5(Cell cell)
    {
        if (Magic_Nature_5_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.2f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Nature_5_Prefab, pos, Quaternion.identity);

        ShowNatureGroundByPos(cell, 2, 1);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Spawns 1.2 units up and passes 0 and 3 to the nature ground effect.
    /// </summary>
    public void ShowMagic_Nature_6(Cell cell)
    {
        if (Magic_Nature_6_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.2f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Nature_6_Prefab, pos, Quaternion.identity);

        ShowNatureGroundByPos(cell, 0, 3);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Spawns 5 units up, like the high light effects, but passes 0 and 2 to the ground effect
    /// instead of 0 and 3.
    /// </summary>
    public void ShowMagic_Nature_7(Cell cell)
    {
        if (Magic_Nature_7_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 5, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Nature_7_Prefab, pos, Quaternion.identity);

        ShowNatureGroundByPos(cell, 0, 2);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Spawns 5 units up and passes 0 and 3 to the nature ground effect.
    /// </summary>
    public void ShowMagic_Nature_8(Cell cell)
    {
        if (Magic_Nature_8_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 5, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Nature_8_Prefab, pos, Quaternion.identity);

        ShowNatureGroundByPos(cell, 0, 3);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Spawns 1.3 units up and passes 1 and 1, mirroring ShowMagic_Light_9 on the nature side.
    /// </summary>
    public void ShowMagic_Nature_9(Cell cell)
    {
        if (Magic_Nature_9_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.3f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Nature_9_Prefab, pos, Quaternion.identity);

        ShowNatureGroundByPos(cell, 1, 1);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}

public partial class GuiController
{
    /// <summary>
    /// Checks the cell for null first, spawns 1.5 units up tilted 90 degrees about X, and passes 1
    /// and 1 to the ground effect.
    /// </summary>
    public void ShowMagic_Nature_10(Cell cell)
    {
        if (cell == null) return;
        if (Magic_Nature_10_Prefab == null) return;
        Vector3 pos = cell.transform.position;
        Vector3 height = new Vector3(0, 1.5f, 0);
        pos = pos + height;
        GameObject gO = GameObject.Instantiate(Magic_Nature_10_Prefab, pos, Quaternion.Euler(90, 0f, 0f));

        ShowNatureGroundByPos(cell, 1, 1);
        float destroyTime = 3f;
        ParticleSystem particleSystem = gO.GetComponent<ParticleSystem>();
        if (particleSystem != null)
        {
            destroyTime = particleSystem.main.duration;
        }
        GameObject.Destroy(gO, destroyTime);
    }
}
#endregion
#endregion

public partial class GuiController
{
    /// <summary>
    /// Snaps the given object to y = 0, keeping its x and z, and then tweens it up to y = 0.7 over
    /// 0.5 seconds. For example, (3, 2, 5) jumps to (3, 0, 5) and rises to (3, 0.7, 5). The tween
    /// starts even when the cell is null; the cell steps below only run for a non-null cell.
    /// </summary>
    public void ShowGroundEffect(GameObject groundEffect, Cell cell)
    {
        if(groundEffect == null) return;
        Vector3 unitPos = new Vector3(groundEffect.transform.position.x,0,groundEffect.transform.position.z);
        Vector3 unitPos1 =  new Vector3(groundEffect.transform.position.x,0.7f,groundEffect.transform.position.z);
        groundEffect.transform.position = unitPos;
        groundEffect.transform.DOMove(unitPos1, 0.5f);

        if (cell == null) return;
        // Derives the cell's type from the object's name, which overwrites any type the cell
        // already had, including fire. A name with the "(Clone)" suffix that Unity adds to
        // instances still matches, because the check uses Contains.
        CellType cellType = ParseCellName( groundEffect.name);
        cell.cellType = cellType;

        // Linking the cell to the GroundEffect is skipped without error if the object has no such
        // component. The cell type has already been set by then.
        GroundEffect groundEffectScript = groundEffect.GetComponent<GroundEffect>();
        if (groundEffectScript == null) return;

        groundEffectScript.Cell = cell;
    }
    /// <summary>
    /// Tests the substrings in a fixed order and returns the first match. A name holding both
    /// "Water" and "Ice" therefore yields OnWater. Matching is case-sensitive, so "water" gives
    /// None.
    /// </summary>
    CellType ParseCellName(string groundEffectName)
    {
        if(string.IsNullOrEmpty(groundEffectName)) return CellType.None;

        if (groundEffectName.Contains("Trap"))
        {
            return CellType.OnTrap;
        }
        else if (groundEffectName.Contains("Water"))
        {
            return CellType.OnWater;
        }
        else if (groundEffectName.Contains("Acid"))
        {
            return CellType.OnAcid;
        }
        else if (groundEffectName.Contains("Swamp"))
        {
            return CellType.OnSwamp;
        }
        else if (groundEffectName.Contains("Oil"))
        {
            return CellType.OnOil;
        }
        else if (groundEffectName.Contains("Ice"))
        {
            return CellType.OnIce;
        }


        // Names that match nothing, such as ones containing only "Grass" or "Bone", fall through
        // to None.
        return CellType.None;
    }
    /// <summary>
    /// Fire is put out and cleared first, so the None check below can pass. Any other type,
    /// including water itself, stops the call, so repeated calls do not stack water.
    /// </summary>
    public void ShowWaterOnGround(Cell cell)
    {
        if (cell == null) return;
        if (cell.cellType == CellType.OnFire)
        {
            PutoffFire(cell);
            cell.cellType = CellType.None;
        }
        if (cell.cellType != CellType.None) return;
        // The high-cell check comes after the fire handling. A burning high cell therefore ends up
        // None with its fire out and no water on it.
        if (cell.PosType == CellPosType.High)
        {
            return;
        }
        // The type is set before the position overload runs. That overload returns without
        // spawning when WaterOnGroundPrefab is unset, so the mark does not depend on the prefab.
        cell.cellType = CellType.OnWater;
        ShowWaterOnGround(cell.transform.position);
    }
    /// <summary>
    /// Creates the effect at the world origin, then parents it to the cell and sets its local
    /// position, so the offset is relative to the cell's transform. The offset is 0.7 along the
    /// cell's local Z axis. Unlike ShowWaterOnGround, this method leaves cellType unchanged.
    /// </summary>
    public void ShowWaterOnBuild(Cell cell, bool doBuildLevel = false)
    {
        if (cell == null) return;
        Vector3 yOffset = new Vector3(0f, 0, 0.7f);
        GameObject groundEffect = GameObject.Instantiate(WaterOnGroundPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        groundEffect.transform.parent = cell.transform;

        groundEffect.transform.localPosition = yOffset;
        // When doBuildLevel is true, Duraton is set to 100. This assumes the prefab has a
        // GroundEffect component, and the prefab is not checked for null here.
        if (doBuildLevel)
        {
            groundEffect.GetComponent<GroundEffect>().Duraton = 100;
        }
    }

    /// <summary>
    /// Uses the same parent-then-offset placement as ShowWaterOnBuild, with the ice prefab.
    /// </summary>
    public void ShowIceOnBuild(Cell cell, bool doBuildLevel = false)
    {
        if (cell == null) return;
        Vector3 yOffset = new Vector3(0f, 0, 0.7f);
        GameObject groundEffect = GameObject.Instantiate(IceOnGroundPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        groundEffect.transform.parent = cell.transform;

        groundEffect.transform.localPosition = yOffset;
        if (doBuildLevel)
        {
            groundEffect.GetComponent<GroundEffect>().Duraton = 100;
        }
    }
    /// <summary>
    /// Uses the same placement and Duraton rule, with the acid prefab. The cell type is not
    /// changed.
    /// </summary>
    public void ShowAcidOnBuild(Cell cell, bool doBuildLevel = false)
    {
        if (cell == null) return;
        Vector3 yOffset = new Vector3(0f, 0, 0.7f);
        GameObject groundEffect = GameObject.Instantiate(AcidOnGroundPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        groundEffect.transform.parent = cell.transform;

        groundEffect.transform.localPosition = yOffset;
        if (doBuildLevel)
        {
            groundEffect.GetComponent<GroundEffect>().Duraton = 100;
        }
    }

    /// <summary>
    /// Uses the same placement and Duraton rule, with the swamp prefab.
    /// </summary>
    public void ShowSwampOnBuild(Cell cell, bool doBuildLevel = false)
    {
        if(cell == null) return;
        Vector3 yOffset = new Vector3(0f,0,0.7f);
        GameObject groundEffect = GameObject.Instantiate(SwampOnGroundPrefab,new Vector3(0,0,0), Quaternion.identity);
        groundEffect.transform.parent = cell.transform;

        groundEffect.transform.localPosition = yOffset;
        if (doBuildLevel)
        {
            groundEffect.GetComponent<GroundEffect>().Duraton = 100;
        }
    }

    /// <summary>
    /// Uses the same placement and Duraton rule, with the grass prefab.
    /// </summary>
    public void ShowGrassOnBuild(Cell cell, bool doBuildLevel = false)
    {
        if (cell == null) return;
        Vector3 yOffset = new Vector3(0f, 0, 0.7f);
        GameObject groundEffect = GameObject.Instantiate(GrassOnGroundPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        groundEffect.transform.parent = cell.transform;

        groundEffect.transform.localPosition = yOffset;
        if (doBuildLevel)
        {
            groundEffect.GetComponent<GroundEffect>().Duraton = 100;
        }
    }
    /// <summary>
    /// Of the OnBuild variants, this is the only one that checks its prefab for null before
    /// instantiating. If the GroundEffect component is missing, Duraton is simply left unset.
    /// </summary>
    public void ShowSpearOnBuild(Cell cell, bool doBuildLevel = false)
    {
        if (cell == null) return;
        if (SpearOnGroundPrefab == null) return;
        Vector3 yOffset = new Vector3(0f, 0, 0.7f);
        GameObject groundEffect = GameObject.Instantiate(SpearOnGroundPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        groundEffect.transform.parent = cell.transform;

        groundEffect.transform.localPosition = yOffset;
        if (doBuildLevel)
        {
            if (groundEffect == null) return;
            GroundEffect groundEffectSpear = groundEffect.GetComponent<GroundEffect>();
            if(groundEffectSpear == null) return;
            groundEffectSpear.Duraton = 100;
        }
    }

    /// <summary>
    /// Uses the same placement and Duraton rule, with the grave prefab.
    /// </summary>
    public void ShowGraveOnBuild(Cell cell, bool doBuildLevel = false)
    {
        if (cell == null) return;
        Vector3 yOffset = new Vector3(0f, 0, 0.7f);
        GameObject groundEffect = GameObject.Instantiate(GraveOnGroundPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        groundEffect.transform.parent = cell.transform;

        groundEffect.transform.localPosition = yOffset;
        if (doBuildLevel)
        {
            groundEffect.GetComponent<GroundEffect>().Duraton = 100;
        }
    }
    /// <summary>
    /// Uses the same placement and Duraton rule, with the bone prefab.
    /// </summary>
    public void ShowBoneOnBuild(Cell cell, bool doBuildLevel = false)
    {
        if (cell == null) return;
        Vector3 yOffset = new Vector3(0f, 0, 0.7f);
        GameObject groundEffect = GameObject.Instantiate(BoneOnGroundPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        groundEffect.transform.parent = cell.transform;

        groundEffect.transform.localPosition = yOffset;
        if (doBuildLevel)
        {
            groundEffect.GetComponent<GroundEffect>().Duraton = 100;
        }
    }

    /// <summary>
    /// Ignores the input's height. The puddle spawns at y = 0, while the explosion and
    /// ShowSpecialGroundCell both use y = 0.7. An input of (2, 1, 4) therefore spawns at (2, 0, 4)
    /// and targets (2, 0.7, 4).
    /// </summary>
    void ShowWaterOnGround(Vector3 unitPos)
    {
        if(WaterOnGroundPrefab == null) return;
        Vector3 unitPos1 = new Vector3(unitPos.x, 0, unitPos.z);
        Vector3 unitPos2 = new Vector3(unitPos.x, 0.7f, unitPos.z);
        GameObject groundEffect = GameObject.Instantiate(WaterOnGroundPrefab, unitPos1, Quaternion.identity);
        Instance.ShowWaterExplosionEffect(unitPos2);
        ShowSpecialGroundCell(unitPos2,groundEffect);
    }
    /// <summary>
    /// Returns an unparented water instance at the origin, or null when the prefab is unset.
    /// Positioning, parenting and destroying it are left to the caller.
    /// </summary>
    public GameObject CreateWaterCell()
    {
        if(WaterOnGroundPrefab == null) return null;
        return GameObject.Instantiate(WaterOnGroundPrefab, new Vector3(0, 0, 0), Quaternion.identity);
    }
    /// <summary>
    /// Each barrel creator forwards its own prefab to CreateUnitOnCell, which does all of the
    /// registration.
    /// </summary>
    public void CreateExplosionBarrelOnCell(Cell cell)
    {
        CreateUnitOnCell(cell, ExplosionBarrelPrefab);
    }
    public void CreateOilBarrelOnCell(Cell cell)
    {
        CreateUnitOnCell(cell, OilBarrelPrefab);
    }
    public void CreateAcidBarrelOnCell(Cell cell)
    {
        CreateUnitOnCell(cell, AcidBarrelPrefab);
    }
    public void CreateWaterBarrelOnCell(Cell cell)
    {
        CreateUnitOnCell(cell, WaterBarrelPrefab);
    }
    /// <summary>
    /// Sets the player number to 1 and the unit's cell before Initialize is called. It then
    /// registers the unit with CellGrid, the Enemies list and the UnitsParent hierarchy, and
    /// finally marks the cell as occupied. The cell, the prefab and the Unit component are not
    /// checked, and neither is any existing occupant of the cell.
    /// </summary>
    public void CreateUnitOnCell(Cell cell, GameObject unitPrefab)
    {
        GameObject unit = GameObject.Instantiate(unitPrefab);
        // Adding a zero vector leaves the unit exactly at the cell's position, with no height
        // offset.
        unit.transform.position = cell.transform.position + new Vector3(0, 0, 0);
        unit.GetComponent<Unit>().PlayerNumber = 1;
        unit.GetComponent<Unit>().Cell = cell.GetComponent<Cell>();
        unit.GetComponent<Unit>().Initialize();
        this.CellGrid.AddUnit(unit.transform);
        // The unit goes through CellGrid.AddUnit by its transform and is also appended to
        // CellGrid.Units directly.
        this.CellGrid.Units.Add(unit.GetComponent<Unit>());

        GuiController.Instance.Enemies.Add(unit);
        unit.transform.parent = UnitsParent;

        // The cell keeps a reference to the new unit and has its spawn-pending flag cleared, after
        // which the hit effect plays at the unit's position.
        cell.IsTaken = true;
        cell.UnitOnCell = unit;
        cell.IsAboutToSpawn = false;
        Pixelplacement.Singleton<GuiController>.Instance.ShowHitObstacleEffect(unit.transform.position);

    }
    /// <summary>
    /// Like the private water overload, this spawns at y = 0, but it rises by tween to 0.75 over
    /// 0.5 seconds. It plays no explosion, does not call ShowSpecialGroundCell, and touches no cell
    /// type.
    /// </summary>
    public void ShowRainWaterOnGround(Vector3 unitPos)
    {
        if (WaterOnGroundPrefab == null) return;
        Vector3 unitPos1 = new Vector3(unitPos.x, 0, unitPos.z);
        Vector3 unitPos2 = new Vector3(unitPos.x, 0.75f, unitPos.z);
        GameObject groundEffect = GameObject.Instantiate(WaterOnGroundPrefab, unitPos1, Quaternion.identity);
        groundEffect.transform.DOMove(unitPos2, 0.5f);
    }
    /// <summary>
    /// Unlike water and ice, acid does not put out fire. A burning cell keeps its OnFire type and
    /// gets no acid, and so does any cell that already has a type, or a high cell.
    /// </summary>
    public void ShowAcidOnGround(Cell cell)
    {
        if (cell == null) return;
        if (cell.cellType != CellType.None) return;
        if (cell.PosType == CellPosType.High)
        {
            return;
        }
        cell.cellType = CellType.OnAcid;
        ShowAcidOnGround(cell.transform.position);
    }
    /// <summary>
    /// Spawns at y = 0.6 rather than 0 and plays the acid explosion at y = 0.67. An input of (2, 9,
    /// 4) spawns at (2, 0.6, 4) and hands (2, 0.67, 4) to ShowSpecialGroundCell.
    /// </summary>
    void ShowAcidOnGround(Vector3 unitPos)
    {
        if (AcidOnGroundPrefab == null) return;
        Vector3 unitPos1 = new Vector3(unitPos.x, 0.6f, unitPos.z);
        Vector3 unitPos2 = new Vector3(unitPos.x, 0.67f, unitPos.z);
        GameObject groundEffect = GameObject.Instantiate(AcidOnGroundPrefab, unitPos1, Quaternion.identity);
        Instance.ShowAcidExplosionEffect(unitPos2);
        ShowSpecialGroundCell(unitPos2,groundEffect);
    }

    /// <summary>
    /// Follows the water rules exactly: fire is put out and cleared, any other existing type or a
    /// high position stops the call, and otherwise the cell becomes OnIce before the position
    /// overload is called.
    /// </summary>
    public void ShowIceOnGround(Cell cell)
    {
        if (cell == null) return;
        if (cell.cellType == CellType.OnFire)
        {
            PutoffFire(cell);
            cell.cellType = CellType.None;
        }
        if (cell.cellType != CellType.None) return;
        if (cell.PosType == CellPosType.High)
        {
            return;
        }
        cell.cellType = CellType.OnIce;
        ShowIceOnGround(cell.transform.position);
    }
}
