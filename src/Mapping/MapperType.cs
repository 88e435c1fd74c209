/*
 * Two mapping modes numbered from 1, so default(MapperType), which is 0, names neither.
 */
namespace QuavaVex.Mapping {
    public enum MapperType {
        ObjectToObject = 1,
        DynamicToObject = 2
    }
}
