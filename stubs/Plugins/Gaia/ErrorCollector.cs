// Stand-in for the gaia error-collector SDK: the store an error report goes to, by platform (the
// game picks it when it starts collecting errors).
namespace gaia
{
    public enum ERRECEIVE_TYPE
    {
        GOOGLE = 1,
        APPLE = 2,
    }
}
