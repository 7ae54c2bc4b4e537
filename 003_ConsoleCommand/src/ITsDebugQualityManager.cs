/*
 * Fills a caller-declared builder with a shader report and toggles shader collection.
 */
using System.Text;

public interface ITsDebugQualityManager 
{
    void GetShaderList(out StringBuilder report);
    bool EnableCollectShader { get; set; }
}
