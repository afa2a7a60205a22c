/// <summary>
/// A system GameApp creates at start and keeps in msKernelSystems: Init runs once after the net
/// client is made, Update every frame with the frame's seconds, Quit in reverse order at exit.
/// An interface, so each system's own public Init, Update and Quit are the ones GameApp's loops
/// reach.
/// </summary>
public interface KernelSystem
{
    bool Init();

    void Update(float elapsed);

    void Quit();
}
