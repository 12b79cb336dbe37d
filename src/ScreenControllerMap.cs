/*
 * Map screen that freezes game time while open and places markers on a map texture. On activation
 * it sets the map texture from MapSystem and runs UpdateMapPositions once. That method converts
 * world positions to UV coordinates and writes them into each marker's xoffset and yoffset.
 * Markers cover the player's squad, objectives and bonus objectives in use, and build points split
 * by owner. Deactivation restores normal time.
 */
using UnityEngine;

public class ScreenControllerMap : ScreenController
{
    public GUIEd_Object map;
    public GUIEd_Object[] objectives;
    public GUIEd_Object [] bonusObjectives;
    public GUIEd_Object[] buildPointsJedi;
    public GUIEd_Object[] buildPointsSith;
    public GUIEd_Object jediGround;
    public GUIEd_Object jediVehicle;
    public GUIEd_Object jediAir;
    public GUIEd_Object sithGround;
    public GUIEd_Object sithVehicle;
    public GUIEd_Object sithAir;

    protected override void OnInitialiseInherited()
    {

    }

    protected override void OnScreenActivatedInherited()
    {
        // A zero time scale stops time-driven gameplay while the map is shown.
        // OnScreenDeactivatedInherited sets it back to 1, so the two must stay paired.
        Time.timeScale = 0;
        if(MapSystem._pInstance != null)
        {
            // Skipped when there is no MapSystem, in which case UpdateMapPositions returns early
            // too.
            ChangeGUIObjectTexture(map, MapSystem._pInstance.mapTexture);
        }
        UpdateMapPositions();
    }

    protected override void OnScreenDeactivatedInherited()
    {
        Time.timeScale = 1.0f;
    }

    protected override void OnLocationChangeInherited(string[] info)
    {

    }

    protected override void OnUpdateInherited()
    {

    }

    private void UpdateMapPositions()
    {
        if(MapSystem._pInstance == null)
        {
            return;
        }
        // Markers are placed once per activation only; OnUpdateInherited does nothing, so they do
        // not move while the map is open.
        Vector2 uvPos = MapSystem._pInstance.GetUVPosition(SquadPlayer._pInstance._pPosition);
        GlobalDefines.GROUP group = SquadPlayer._pInstance.GetFirstSquadMemberGroup();
        // Each side has three icons, one each for the TROOP, GROUND_VEHICLE and AIR_SHIP groups.
        // Only the icon matching the first squad member's group is shown, and the other side's
        // three are hidden. All three icons of the shown side receive the same UV.
        if(ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.JEDI)
        {
            jediGround.gameObject.SetActive(group == GlobalDefines.GROUP.TROOP);
            jediVehicle.gameObject.SetActive(group == GlobalDefines.GROUP.GROUND_VEHICLE);
            jediAir.gameObject.SetActive(group == GlobalDefines.GROUP.AIR_SHIP);
            sithGround.gameObject.SetActive(false);
            sithVehicle.gameObject.SetActive(false);
            sithAir.gameObject.SetActive(false);

            SetGUIObjectUV(ref jediGround, uvPos);
            SetGUIObjectUV(ref jediVehicle, uvPos);
            SetGUIObjectUV(ref jediAir, uvPos);
        }
        else
        {
            sithGround.gameObject.SetActive(group == GlobalDefines.GROUP.TROOP);
            sithVehicle.gameObject.SetActive(group == GlobalDefines.GROUP.GROUND_VEHICLE);
            sithAir.gameObject.SetActive(group == GlobalDefines.GROUP.AIR_SHIP);

            jediGround.gameObject.SetActive(false);
            jediVehicle.gameObject.SetActive(false);
            jediAir.gameObject.SetActive(false);

            SetGUIObjectUV(ref sithGround, uvPos);
            SetGUIObjectUV(ref sithVehicle, uvPos);
            SetGUIObjectUV(ref sithAir, uvPos);
        }

        for(int i = 0; i < objectives.Length; i++)
        {
            // Marker slots beyond MapSystem's objective count are hidden; for example, 5 slots and
            // 3 objectives hide slots 3 and 4.
            if ((MapSystem._pInstance.objectives.Length - 1) < i)
            {
                objectives[i].gameObject.SetActive(false);
                continue;
            }
            if (MapSystem._pInstance.IsObjectiveInUse(i))
            {
                objectives[i].gameObject.SetActive(true);
                // uvPos is reused here, so after this point it no longer holds the player
                // position.
                uvPos = MapSystem._pInstance.GetUVPosition(MapSystem._pInstance.objectives[i].position);
                objectives[i].yoffset = uvPos.y;
                objectives[i].xoffset = uvPos.x;
            }
            else
            {
                objectives[i].gameObject.SetActive(false);
            }
        }
        for (int i = 0; i < bonusObjectives.Length; i++)
        {
            if ((MapSystem._pInstance.bonusObjectives.Length - 1) < i)
            {
                bonusObjectives[i].gameObject.SetActive(false);
                continue;
            }
            if (MapSystem._pInstance.IsBonusObjectiveInUse(i))
            {
                bonusObjectives[i].gameObject.SetActive(true);
                uvPos = MapSystem._pInstance.GetUVPosition(MapSystem._pInstance.bonusObjectives[i].position);
                bonusObjectives[i].yoffset = uvPos.y;
                bonusObjectives[i].xoffset = uvPos.x;
            }
            else
            {
                bonusObjectives[i].gameObject.SetActive(false);
            }
        }
        // The arrays swap by allegiance so that friendly always means the player's side; SITH is
        // the only case that swaps.
        GUIEd_Object[] friendly = buildPointsJedi;
        GUIEd_Object[] enemy = buildPointsSith;
        if(ActorAllegiance._pPlayerAllegiance == GlobalDefines.ALLEGIANCE.SITH)
        {
            friendly = buildPointsSith;
            enemy = buildPointsJedi;
        }
        // enemy is indexed with friendly's indices, so it needs at least as many entries as
        // friendly.
        for (int i = 0; i < friendly.Length; i++)
        {
            // Slots past MapSystem's build point count hide both the friendly and the enemy
            // marker.
            if ((MapSystem._pInstance.buildPoints.Length - 1) < i)
            {
                friendly[i].gameObject.SetActive(false);
                enemy[i].gameObject.SetActive(false);
                continue;
            }
            // True means enemy-owned: only the enemy marker is shown and positioned.
            bool enemyOwned = MapSystem._pInstance.buildPoints[i]._pEnemyOwned;
            uvPos = MapSystem._pInstance.GetUVPosition(MapSystem._pInstance.buildPoints[i].transform.position);
            enemy[i].gameObject.SetActive(enemyOwned);
            friendly[i].gameObject.SetActive(!enemyOwned);
            if (enemyOwned)
            {
                enemy[i].yoffset = uvPos.y;
                enemy[i].xoffset = uvPos.x;
            }
            else
            {
                friendly[i].yoffset = uvPos.y;
                friendly[i].xoffset = uvPos.x;
            }
        }
    }

    /// <summary>
    /// Performs the same UV-to-offset write that the objective loops do inline.
    /// </summary>
    private void SetGUIObjectUV(ref GUIEd_Object obj, Vector2 pos)
    {
        obj.yoffset = pos.y;
        obj.xoffset = pos.x;
    }

    protected override void OnFindGuiObjects()
    {

    }
}
