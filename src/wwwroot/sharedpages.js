// Global functions that the shared pages call through IJSRuntime.

// A phone or tablet: the pages then ask isHttp whether they run inside the phone app.
window.isDevice = function () {
    return /Android|webOS|iPhone|iPad|iPod|BlackBerry|IEMobile|Opera Mini/i.test(navigator.userAgent);
};

// "app" only inside the phone app's webview, which serves the pages from its own scheme.
window.isHttp = function () {
    return location.protocol.startsWith("http") ? "http" : "app";
};

window.isDeviceOnline = function () {
    return navigator.onLine;
};

var onlineStatusRegistered = false;
window.registerOnlineStatusHandler = function (dotNetRef) {
    window.onlineStatusRef = dotNetRef;
    if (onlineStatusRegistered) return;
    onlineStatusRegistered = true;
    window.addEventListener("online", function () { window.onlineStatusRef.invokeMethodAsync("SetOnlineStatus", true); });
    window.addEventListener("offline", function () { window.onlineStatusRef.invokeMethodAsync("SetOnlineStatus", false); });
};

// Keeps the number inputs to numbers: digits, one decimal marker and a leading minus.
window.validateNumbers = function () {
    document.querySelectorAll("input[inputmode=decimal]").forEach(function (input) {
        if (input.dataset.numbersOnly) return;
        input.dataset.numbersOnly = "1";
        input.addEventListener("keypress", function (e) {
            if (e.key.length === 1 && !/[0-9.,\-]/.test(e.key)) e.preventDefault();
        });
    });
};

// Analytics calls of the old host: nothing is sent from here.
window.saveCurrentCalculatorDetails = function (category, action, label, value, flag) { };
window.trackPageView = function (path, title) { };

window.openExternalUrl = function (url, isWeb) {
    window.open(url, "_blank");
};

window.showModal = function (id) {
    $("#" + id).modal("show");
};

window.CloseModal = function (id) {
    $("#" + id).modal("hide");
};

window.closeModal = function () {
    $(".modal").modal("hide");
    $(".modal-backdrop").remove();
    $("body").removeClass("modal-open");
};

window.CloseRandomModal = window.closeModal;

window.showSearchModal = function () {
    $("#searchModal").modal("show");
};

window.viewReferenceTable = function () {
    $("#referenceTableModal").modal("show");
};

// A click on an algorithm image enlarges it; another click shrinks it back.
window.enableImageViewer = function () {
    document.querySelectorAll(".page-content-container img:not(.tap-img)").forEach(function (img) {
        if (img.dataset.viewer) return;
        img.dataset.viewer = "1";
        img.addEventListener("click", function () { img.classList.toggle("image-enlarged"); });
    });
};

window.blazorCulture = {
    get: function () { return localStorage.getItem("BlazorCulture"); },
    set: function (name) { localStorage.setItem("BlazorCulture", name); }
};
