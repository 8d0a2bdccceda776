// Scene Fishing: LobbyManager spawns the hero at the fishing spot (FishingManager's trigger), the
// fishing flow (FishingSystem), its buttons and casting bar (FishingUI) and the top bar.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The fishing pier: the hero stands in the spot's trigger, which opens FishingEnterUI. The
    /// casting bar's thumb sweeps the bar; its 2D trigger against "sprite_check" (the zone) tells
    /// FishingSystem inside or outside.
    /// </summary>
    public static void Fishing()
    {
        GameObject ui = UIRootWithNotice();

        FollowCamera();

        Add<LobbyManager>(null, "LobbyManager");

        BoxCollider spot = Add<BoxCollider>(null, "FishingSpot");
        spot.isTrigger = true;
        spot.size = new Vector3(4, 4, 4);
        spot.gameObject.AddComponent<FishingManager>();

        Add<FishingSystem>(null, "FishingSystem");
        FishingRodManager rod = Add<FishingRodManager>(null, "FishingRodManager");
        rod.m_LineRenderer = rod.gameObject.AddComponent<LineRenderer>();
        for (int i = 0; i < rod.m_LinePointList.Length; i++)
            rod.m_LinePointList[i] = Node(rod.gameObject, "LinePoint" + i);

        TopBar(ui);

        FishingUI fishing = Add<FishingUI>(ui, "FishingUI");
        fishing.m_buttomBorder = Node(fishing.gameObject, "ButtomBorder");

        // The casting bar: 390 wide, the thumb at value × 390, the zone at FishingUI's x.
        fishing.m_CastingSlider = Add<UIProgressBar>(fishing.gameObject, "CastingUI");
        UISprite bar = Add<UISprite>(fishing.m_CastingSlider.gameObject, "sprite_bar");
        bar.width = 390;
        fishing.m_CastingSlider.foregroundWidget = bar;
        fishing.m_CastingThumbRange = Add<UISprite>(fishing.m_CastingSlider.gameObject, "sprite_check");
        fishing.m_CastingThumbRange.width = 60;
        BoxCollider2D zone = fishing.m_CastingThumbRange.gameObject.AddComponent<BoxCollider2D>();
        zone.isTrigger = true;
        zone.size = new Vector2(60, 30);
        fishing.m_CastingThumb = Add<UISprite>(fishing.m_CastingSlider.gameObject, "sprite_thumb").gameObject;
        fishing.m_CastingThumb.AddComponent<BoxCollider2D>().size = new Vector2(10, 30);
        fishing.m_CastingThumb.AddComponent<FishingCastingThumbCtrl>();
        fishing.m_CastingSlider.thumb = fishing.m_CastingThumb.transform;
    }
}
