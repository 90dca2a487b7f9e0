/*
 * Shared enums for weapon effect types, SmartFox connection state, notification kinds and room
 * categories.
 */
using Sfs2X.Entities;

public enum F3DFXType
{
    Vulcan,
    SoloGun,
    Sniper,
    ShotGun,
    Seeker,
    RailGun,
    PlasmaGun,
    PlasmaBeam,
    PlasmaBeamHeavy,
    LightningGun,
    FlameRed,
    LaserImpulse
};

public enum SmartFoxState
{
    Offline,
    Connected,
    Loged_in,
    Disconnected,

};

public enum TypeNotify
{
    Base,  //thong bao binh thuog
    Link,  //thong bao co link
    Ranking
}
public enum TypeRoom
{
    None,
    ROOM_NORMAL,
    ROOM_TOURNAMENT,
    ROOM_VIP,
    ROOM_ADMIN
}
