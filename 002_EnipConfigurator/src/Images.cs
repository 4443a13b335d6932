namespace EnipConfigurator
{
    /// <summary>
    /// Номера изображений imageList главного окна (узлы дерева)
    /// </summary>
    public enum Images
    {
        DeviceConnected = 2,
        DeviceSearching = 3,
        DeviceDisconnected = 4,
        DataTransmission = 5
    }
}
