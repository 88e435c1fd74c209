/*
 * Three product kinds numbered from 1, so the default value 0 has no member.
 */
namespace QuavaVex.SystemManagement.Enumerators {
    public enum ProductType {
        WorkStation = 1,
        DomainController = 2,
        Server = 3
    }
}
