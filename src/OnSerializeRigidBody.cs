/// <summary>
/// Int modes that choose which rigid-body velocities to serialize: linear, angular or both.
/// </summary>
public enum OnSerializeRigidBody : int {
    OnlyVelocity = 0,
    OnlyAngularVelocity = 1,
    All = 2,
}
