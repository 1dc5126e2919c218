namespace DragonNet
{
    /// <summary>
    /// Tri-state flag; NotSet is kept distinct from False because False is the zero value a resized
    /// collection fills with.
    /// </summary>
    internal enum BooleanValues
    {
        // Default is set to compensate for the fact that a default class object will
        // be initialized to all zeroes when a collection is resized
        // j.e. We don't want to do something 
        // if they have never been initialized by the host AppFocusControl once before
        NotSet = -1,
        False = 0,
        True = 1
    }
}
