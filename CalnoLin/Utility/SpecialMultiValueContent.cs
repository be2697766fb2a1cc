namespace CalnoLin.Utility {
    /// <summary>
    /// Request body that carries a list under "elementList", the key the service reads lists from.
    /// </summary>
    internal class SpecialMultiValueContent<T> {
        public T elementList { get; }

        public SpecialMultiValueContent(T elementList) {
            this.elementList = elementList;
        }
    }
}
