/*
 * Builds the machine scene in code under one Machine root. It holds a camera orbiting a focal
 * point, bendable sheet parts, a press with a laser and punches, a demo animator, sliders, a
 * draggable handle and collider guards, plus a canvas of buttons that call each component's
 * methods. Each component gets its references as named values when it is added, so the objects it
 * points to are made before it. The canvas comes first, so its Back button sits on it before
 * Play/Pause and the Actions row.
 */
using UnityEngine;
using UnityEngine.UI;
using static Example.Kit;

namespace Example
{
    static partial class Scenes
    {
        /// <summary>
        /// Wraps Thing with a box collider of the given size; the object stays on layer 0 unless
        /// another layer is passed.
        /// </summary>
        static GameObject Box(string name, Transform parent, Vector3 position, Vector3 size, int layer = 0)
        {
            var go = Thing(name, parent, position);
            go.AddComponent<BoxCollider>().size = size;
            go.layer = layer;
            return go;
        }

        static void Machine()
        {
            var canvas = SceneCanvas();
            var root = new GameObject("Machine").transform;
            var focal = Thing("FocalPoint", root, new Vector3(0, 1, 0));
            var cameraObject = Thing("Camera", root, new Vector3(0, 1, -5));
            // The camera sits 5 units behind the focal point at the same height, (0,1,-5) against
            // (0,1,0), so LookAt turns it to face along +z.
            cameraObject.transform.LookAt(focal.transform);
            cameraObject.AddComponent<Camera>();
            Add<OrbitCamera>(cameraObject, ("player", focal.transform));
            // The Glass box stands at z = -2, between the camera and the focal point, and is 0.1
            // deep.
            Box("Glass", root, new Vector3(0, 1, -2), new Vector3(1, 1, 0.1f));
            // A 20 by 20 slab, 0.01 thick, at the origin; it is the only box put on layer 1.
            Box("DragPlane", root, Vector3.zero, new Vector3(20, 0.01f, 20), 1);

            var sheet = Thing("Sheet", root, new Vector3(0, 0.5f, 0)).AddComponent<SheetAnimation>();
            // Two bended parts under the sheet each start unrotated and bend about X: ShortInner1
            // to 90 degrees, LongOuter to -90.
            foreach (var (part, angle) in new[] { ("ShortInner1", 90f), ("LongOuter", -90f) })
                Add<BendedPart>(Thing(part, sheet.transform, Vector3.zero), ("initialRotation", Quaternion.identity), ("bendedRotation", Quaternion.Euler(angle, 0, 0)));
            var pieces = Thing("Pieces", root, Vector3.zero);
            Thing("Piece1", pieces.transform, Vector3.left, true);
            Thing("Piece2", pieces.transform, Vector3.right, true);
            // SheetParts is added to the Pieces object and is also given that same transform as
            // partsParent.
            var parts = Add<SheetParts>(pieces, ("partsParent", pieces.transform));

            var lamiera = Thing("Lamiera", root, Vector3.zero);
            var laser = Thing("Laser", lamiera.transform, Vector3.up);
            // The laser starts inactive, and Describe skips inactive objects, so it is missing
            // from the screen listing until Laser on acts.
            laser.SetActive(false);
            Thing("SheetA", lamiera.transform, Vector3.forward, true);
            Thing("SheetB", lamiera.transform, Vector3.back, true);
            // Each punch is a child of Lamiera two units up with its own Animator; the names
            // PunzoneB, PunzoneC and PunzoneD match the letters the Punch buttons pass to
            // ActivatePunzone.
            Animator Punch(string name) => Thing(name, lamiera.transform, Vector3.up * 2).AddComponent<Animator>();
            var events = Add<LamieraAnimationEvents>(lamiera, ("laser", laser), ("punzoneB", Punch("PunzoneB")), ("punzoneC", Punch("PunzoneC")), ("punzoneD", Punch("PunzoneD")));

            var demo = Thing("Demo", root, Vector3.zero);
            var animator = demo.AddComponent<Animator>();
            var monitor = Button(canvas, "Monitor", "Monitor");
            // The Monitor button starts hidden; Start demo calls ShowMonitorButton after
            // StartPlaying.
            monitor.gameObject.SetActive(false);
            var demoMachine = Add<DemoMachine>(demo, ("monitorButton", monitor.gameObject), ("animator", animator));
            var playPause = Button(canvas, "PlayPause", "Play/Pause");
            // Play/Pause shares the demo's Animator, and its two sprites are named so that the
            // button's screen line ends in sprite play or sprite pause.
            var control = Add<AnimationControlButton>(playPause.gameObject, ("btnImage", playPause.image), ("anim", animator),
                ("playSprite", new Sprite { name = "play" }), ("pauseSprite", new Sprite { name = "pause" }));
            // The click goes to PlayPauseAnimation on the control component, not to the Animator
            // itself.
            Wire(playPause.onClick, control, "PlayPauseAnimation");

            var actions = Obj("Actions", canvas);
            Button(actions, "AnimateAll", "Animate all", sheet, "AnimateAll");
            Button(actions, "AnimateReversed", "Unbend all", sheet, "AnimateAllReversed");
            // An object array names the method followed by its argument; here HidePart is called
            // with Piece1.
            Button(actions, "HidePiece1", "Hide piece 1", parts, new object[] { "HidePart", "Piece1" });
            Button(actions, "ShowAll", "Show all", parts, "ShowAll");
            Button(actions, "LaserOn", "Laser on", events, "LaserOn");
            Button(actions, "LaserOff", "Laser off", events, "LaserOff");
            Button(actions, "ReleaseSheetA", "Release sheet A", events, new object[] { "ReleasePeice", "SheetA" });
            Button(actions, "Respawn", "Respawn pieces", events, "RespawnAllPieces");
            // Adds one Punch button per letter, each calling ActivatePunzone with B, C or D.
            foreach (var letter in new[] { "B", "C", "D" })
                Button(actions, "Punch" + letter, "Punch " + letter, events, new object[] { "ActivatePunzone", letter });
            // This button has two target and method pairs, so one click runs StartPlaying and also
            // ShowMonitorButton.
            Button(actions, "StartDemo", "Start demo", demoMachine, "StartPlaying", demoMachine, "ShowMonitorButton");
            Button(actions, "StopDemo", "Stop demo", demoMachine, "DisableCycling");

            var compass = Thing("Compass", root, new Vector3(0, 0, 2)).transform;
            Add<CompassMachine>(compass.gameObject, ("leftSlider", Thing("CompassLeft", compass, Vector3.zero).transform), ("rightSlider", Thing("CompassRight", compass, Vector3.zero).transform));
            var triangle = Thing("Triangle", root, new Vector3(0, 0, 4)).transform;
            // The triangle's connection point is its only child off the triangle's origin, 1.2
            // units back along z; the sliders, branches and laser box all start at the origin.
            Add<CompassTriangle>(triangle.gameObject, ("leftSlider", Thing("LeftSlider", triangle, Vector3.zero).transform), ("rightSlider", Thing("RightSlider", triangle, Vector3.zero).transform),
                ("leftBranch", Thing("LeftBranch", triangle, Vector3.zero).transform), ("rightBranch", Thing("RightBranch", triangle, Vector3.zero).transform),
                ("laserBox", Thing("LaserBox", triangle, Vector3.zero).transform), ("branchConnectionPoint", Thing("BranchConnectionPoint", triangle, new Vector3(0, 0, -1.2f)).transform));

            var handle = Thing("Handle", root, new Vector3(2, 0, 0));
            handle.AddComponent<DragOnPlane>();
            var rubber = Thing("Rubber", root, new Vector3(0, 0, 0));
            Thing("Center", rubber.transform, Vector3.zero, true);
            // ScalableRubber takes the Handle, placed 2 units along x with DragOnPlane, as its
            // referense transform.
            Add<ScalableRubber>(rubber, ("referense", handle.transform));
            // Extras reports any nonzero main texture offset as uv, so an offset UvScroll sets on
            // the belt shows up in the screen listing.
            Thing("Belt", root, new Vector3(0, -1, 0), true).AddComponent<UvScroll>();

            var calc = Thing("Calc", root, Vector3.zero);
            // The Reference sits one unit along x from Calc, while Marker and B3 start at Calc's
            // origin.
            Add<MarkerOffsetShifter>(calc, ("reference", Thing("Reference", calc.transform, new Vector3(1, 0, 0)).transform),
                ("marker", Thing("Marker", calc.transform, Vector3.zero).transform), ("b3", Thing("B3", calc.transform, Vector3.zero).transform));
            var guards = Thing("Guards", root, new Vector3(0, 3, 0));
            // The two guard boxes below are made after RemoveAllCollidersInChildren is added;
            // Extras prints collider for each one still holding a collider.
            guards.AddComponent<RemoveAllCollidersInChildren>();
            Box("GuardLeft", guards.transform, Vector3.left, Vector3.one);
            Box("GuardRight", guards.transform, Vector3.right, Vector3.one);
        }
    }
}
