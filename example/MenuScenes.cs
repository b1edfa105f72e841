// Scene builders for the menus: the title, the map row and the garage of the three selectcar_* scenes.
using UnityEngine;
using Spine.Unity;

public static class MenuScenes
{
    static readonly string[] Cars = { "CarrotCar", "Jeep", "PramCar", "POPCar", "MarsCar", "Tractor" };

    public static void Register()
    {
        Engine.Scenes["title"] = Title;
        Engine.Scenes["selectmap"] = SelectMap;
        Engine.Scenes["selectcar_gobi"] = Garage;
        Engine.Scenes["selectcar_hill"] = Garage;
        Engine.Scenes["selectcar_desert"] = Garage;
    }

    static SkeletonAnimation Skeleton(GameObject go, string idle = null)
    {
        SkeletonAnimation sa = go.AddComponent<SkeletonAnimation>();
        sa._animationName = idle;
        sa.loop = true;
        return sa;
    }

    static TweenPosition Slide(GameObject go, Vector3 from, Vector3 to, float duration)
    {
        TweenPosition t = Kit.Off(go.AddComponent<TweenPosition>());
        t.from = from;
        t.to = to;
        t.duration = duration;
        return t;
    }

    static void Title()
    {
        Kit.Camera();
        // NGUI's UI Root: its children are laid out in screen pixels (768 pixels = 10 world units).
        GameObject ui = Kit.Go("UI Root");
        ui.transform.localScale = Vector3.one * (10f / 768);
        TitleManage m = Kit.Go("TitleManage").AddComponent<TitleManage>();
        m.c_Title = Kit.Go("ChineseTitle", ui, 0, 200);
        m._title1 = Slide(Kit.Sprite("Title1", m.c_Title, 0, 500), new Vector3(0, 500), new Vector3(0, 60), 1f);
        m._title2 = Slide(Kit.Sprite("Title2", m.c_Title, 0, 500), new Vector3(0, 500), new Vector3(0, -60), 1.2f);
        m.c_Title.SetActive(false);
        m.e_Title = Kit.Off(Skeleton(Kit.Go("EnglishTitle", ui, 0, 200), "animation"));
        m.e_Title.loop = false;
        m._fatherAnim = Skeleton(Kit.Go("Father", null, -4, -2.5f));
        m._childAnim = Skeleton(Kit.Go("Child", null, 4, -2.5f));
        m.m_Botton = Kit.Sprite("StartButton", ui, 0, -260, 1);
        Kit.Box(m.m_Botton, 300, 120);
    }

    static void SelectMap()
    {
        Kit.Camera();
        SelectSceneManage m = Kit.Go("SelectSceneManage").AddComponent<SelectSceneManage>();
        m.buttonParent = Kit.Go("Maps");
        Kit.Off(m.buttonParent.AddComponent<TweenPosition>());
        m.m_Button = new GameObject[6];
        m.m_Lock = new GameObject[4];
        for (int i = 0; i < 6; i++)
        {
            // Six maps 6 units apart: at the right border Map0 and Map1 are in view, at the left Map4 and Map5.
            GameObject b = m.m_Button[i] = Kit.Go("Map" + i, m.buttonParent, 6 * i - 15, -0.5f);
            SelectDinosaur d = b.AddComponent<SelectDinosaur>();
            d._DinosaurAnim = new SelectDinosaur.DinosaurAnimation { idle = "idle", otherIdle = "idle_other", happy = "happy" };
            d._sA = Skeleton(b, "idle");
            UIDragObject drag = b.AddComponent<UIDragObject>();
            drag.target = m.buttonParent.transform;
            drag.dragMovement = new Vector3(1.5f, 0, 0);
            Kit.Off(Kit.Box(b, 5, 5));
            if (i >= 2) m.m_Lock[i - 2] = Kit.Sprite("Lock" + i, b, 1.5f, -1.5f, 2);
        }
        // The clouds' limit is in local x (1.1), so their parent is scaled to reach past the screen's edges.
        GameObject clouds = Kit.Go("Clouds");
        clouds.transform.localScale = new Vector3(8, 8, 1);
        for (int i = 0; i < 3; i++)
        {
            Kit.Sprite("Cloud" + i, clouds, 0.7f * i - 0.8f, 0.45f - 0.05f * i).AddComponent<CloudForSelectScene>();
        }
        StarForSelectScene s = Kit.Go("Stars").AddComponent<StarForSelectScene>();
        s.stars = new GameObject[3];
        s._starsTween = new TweenScale[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject star = s.stars[i] = Kit.Sprite("Star" + i, s.gameObject, 5 * i - 5, 4 - 0.6f * (i % 2));
            TweenScale t = s._starsTween[i] = Kit.Off(star.AddComponent<TweenScale>());
            t.from = Vector3.one * 0.6f;
            t.duration = 0.75f;
            t.style = UITweener.Style.PingPong;
        }
    }

    static void Garage()
    {
        Kit.Camera();
        // The dragging strip lies behind the points (z 1), so a touch on the centred car hits its point.
        GameObject garage = Kit.Go("Garage");
        garage.transform.position = new Vector3(0, -1.5f, 1);
        Kit.Off(Kit.Box(garage, 13.4f, 4));
        DragCarManage m = garage.AddComponent<DragCarManage>();
        m.m_DragObj = Kit.Go("Ring", null, 0, -1.5f);
        UIDragObject drag = garage.AddComponent<UIDragObject>();
        drag.target = m.m_DragObj.transform;
        drag.dragMovement = new Vector3(1, 0, 0);
        // The door shutter is down (closed) and rises to doorPos; closing drops it back with a bounce.
        m.m_Door = Kit.Sprite("Door", null, 0, -3.96f, 5);
        m.doorPos = new Vector2(0, 6);
        m.m_Point = new GameObject[6];
        m.m_Car = new GameObject[6];
        m.m_Lock = new GameObject[4];
        for (int i = 0; i < 6; i++)
        {
            float x = 15 - 6 * i;
            m.m_Point[i] = Kit.Go("Point" + i, m.m_DragObj, x, 0);
            Kit.Off(Kit.Box(m.m_Point[i], 5, 3));
            GameObject car = m.m_Car[i] = Kit.Go(Cars[i], null, x, -1.5f);
            car.transform.localScale = Vector3.one * 0.9f;
            car.AddComponent<Rigidbody2D>().isKinematic = true;
            Kit.Sprite("Body", car, 0, 0, 1);
            Kit.Sprite("Wheels", car, 0, -0.8f, 2);
            // The locks ride on the locked cars (0, 3, 4, 5); CarLock greys the car and then whitens its lock.
            if (i == 0 || i > 2) m.m_Lock[i == 0 ? 0 : i - 2] = Kit.Sprite("CarLock" + i, car, 1.2f, 0.8f, 3);
        }
        GameObject child = Kit.Go("Child", null, -4.5f, -9);
        Skeleton(child);
        Slide(child, new Vector3(-4.5f, -9), new Vector3(-4.5f, -2.8f), 0.8f).method = UITweener.Method.EaseOut;
        m._child = child.AddComponent<SelectCarChild>();
    }
}
