namespace Zenvavan.TalvaVel.Tools.Cmd
{
    public interface ICommand
    {
        void Execute();
    }
}
