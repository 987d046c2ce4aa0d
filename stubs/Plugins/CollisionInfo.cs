// Stand-in for the effects asset-store package's CollisionInfo, for running the game here.
// The scripts only create it to pass a collision on; they read nothing from it.
using System;

public class CollisionInfo : EventArgs
{
}
