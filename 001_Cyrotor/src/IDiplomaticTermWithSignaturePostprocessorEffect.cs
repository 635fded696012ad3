/// <summary>
/// Contract for diplomatic terms that apply signature postprocessor effects.
/// </summary>
public
interface IDiplomaticTermWithSignaturePostprocessorEffect
{
    void ApplySignaturePostprocessorEffects();
}
