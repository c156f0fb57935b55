namespace PbAreas
{
    /// <summary>Makes the command that moves or swaps two scenes of the story board.</summary>
    public static class SourceCommandFactory
    {
        public static SourceCommand Create(int srcIndex, int desIndex)
        {
            return new SourceCommand(srcIndex, desIndex);
        }
    }
}
