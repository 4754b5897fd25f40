/// <summary>
/// Called once a frame through Timer2.OnUpdate.
/// </summary>
public delegate void Update();
