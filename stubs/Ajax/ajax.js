// Client side of the Ajax stand-in (stubs/Ajax/Ajax.cs). Each proxy method calls AjaxInvoke:
// Class.method(args...) answers {value, error} synchronously; Class.method(args..., callback[, context])
// posts asynchronously and calls back with that object; error.Message tells a failure.
var Ajax = {
    Serialize: function (obj) { return JSON.stringify(obj); }
};

function AjaxInvoke(url, args, count) {
    var params = Array.prototype.slice.call(args, 0, count);
    var callback = typeof args[count] == "function" ? args[count] : null;
    var context = args.length > count + 1 ? args[count + 1] : null;
    var xhr = new XMLHttpRequest();
    xhr.open("POST", url, callback != null);
    xhr.setRequestHeader("Content-Type", "application/json; charset=utf-8");
    function result() {
        var res;
        try { res = JSON.parse(xhr.responseText); }
        catch (e) { res = { value: null, error: { Message: xhr.status + " " + xhr.statusText } }; }
        res.context = context;
        res.request = xhr;
        return res;
    }
    if (callback != null) {
        xhr.onreadystatechange = function () { if (xhr.readyState == 4) callback(result()); };
    }
    xhr.send(JSON.stringify(params));
    return callback != null ? null : result();
}
